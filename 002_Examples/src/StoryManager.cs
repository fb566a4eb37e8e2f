/*
 * Drives a dialogue scene between the player's actor and a supporting actor. The current movie is
 * picked from the story list by the saved level, and the scene steps through pages for the
 * question, the short answers, the complete answer and the reaction, revealing text word by word
 * through self-repeating Invoke calls. Page, plane, sequence and the typing counters are shared
 * fields: NextPage and Answer advance them, Show redraws every panel from them, and ResetTypes
 * must run before each new page. Choices update counters in ObscuredPrefs, and LoadLevel writes
 * the chosen film part's quest data there before loading the "Loading" scene. Editor helpers count
 * story usage, chart per-movie difficulty and copy film setups between movies.
 */
using UnityEngine; 
 using System.Collections.Generic; 
 using UnityEngine.UI; 
 using CodeStage.AntiCheat.ObscuredTypes; 
 using System; 
 public class StoryManager : MonoBehaviour { 
  /// <summary>
  /// One chart entry per column of the difficulty view; ShowQuestFurmula fills entry i with movie
  /// formulaPage * 10 + i, so the list length sets how many movies appear per page.
  /// </summary>
  public List<Amar> amar = new List<Amar>(); 
  /// <summary>
  /// Indexed by sequence. Each entry's plane list is indexed by plane, each plane has four answers
  /// indexed 0 to 3, and its films list is read at indices 0 to 4, with index 4 used as the side
  /// quest.
  /// </summary>
  public List<Story> story = new List<Story>(); 
  public RandomQuest randomQuest; 
  public GameObject waitingText; 
  /// <summary>
  /// Zero-based index into story; Start loads it from the saved "level", and SetSelectedLevel sets
  /// it from a one-based number.
  /// </summary>
  [HideInInspector] 
  public int sequence; 
  /// <summary>
  /// Film part index read from "currentFilmPart"; QuestTitle uses it to pick the film whose quest
  /// is described.
  /// </summary>
  [HideInInspector] 
  public int filmPart; 
  /// <summary>
  /// Index of the plane within the current story; Chat story kinds raise it by one each time a
  /// plane's pages run out.
  /// </summary>
  [HideInInspector] 
  public int plane; 
  /// <summary>
  /// Dialogue step: 0 question typed, 1 short answers shown, 2 complete answer typed, 3 reaction
  /// typed, 4 end. Show and NextPage both branch on it.
  /// </summary>
  public int page; 
  /// <summary>
  /// Index 0 to 3 of the chosen answer; the complete answer and reaction texts are read from this
  /// answer.
  /// </summary>
  [HideInInspector] 
  public int currentAnswer; 
  [HideInInspector] 
  public int currentEditorTab; 
  public Vector2 mainTextPosition; 
  public Vector2 balloonTextPosition; 
  public Text mainQuestFirst_Text; 
  public Text completeAnswer_Text; 
  public Text Reaction_Text; 
  public Text questBalloonText; 
  public Text answer_1_Text; 
  public Text answer_2_Text; 
  public Text answer_3_Text; 
  public Text answer_4_Text; 
  public Transform QuestAmarPanel; 
  public GameObject[] page1_objects; 
  public GameObject[] page3_0_objects; 
  public GameObject[] page0_objects; 
  public GameObject[] page1_2_objects; 
  public GameObject[] completeAnswers_Objects; 
  public GameObject[] reaction_Objects; 
  [Space(5f)] 
  public GameObject[] supportingActors; 
  public Animator[] supportingActorsAnimator; 
  public Image[] actor_image; 
  public Image[] supportinActor_image; 
  public GameObject[] Backgrounds; 
  public GameObject NextButton; 
  public AudioSource click; 
  public AudioSource type_sound; 
  public Animator fader; 
  public Animator actor_animator; 
  public RectTransform[] answersObjects; 
  /// <summary>
  /// Four slot positions that RandomAnswerPose deals out to the four answer buttons.
  /// </summary>
  public Vector3[] answersPositions = new Vector3[4]; 
  /// <summary>
  /// Static, so the loaded level stays readable from other scripts after Start copies the saved
  /// "level" into it.
  /// </summary>
  public static int myLevel; 
  public Color colorOff = Color.gray; 
  public Color amarHighlight = Color.yellow; 
  /// <summary>
  /// Permutation case 0 to 6 last chosen by RandomAnswerPose; 0 is the identity order.
  /// </summary>
  private int ranPoses; 
  public Text plusText_text; 
  public Animator plusText_animator; 
  public GameObject tutorial; 
  private bool showTutorial; 
  public GameObject testerCanvas; 
  public GameObject questCanvas; 
  public GameObject[] finalizeAssets; 
  private bool finalized; 
  public string mySuperPower; 
  public Transform cFrame; 
  public Text supportingActor_info; 
  public Text supportingActor_StoryExist_info; 
  public Text backgroundKind_info; 
  public Text filmName_info; 
  public Transform emptyObject; 
  public HorizontalLayoutGroup horizontalLayoutGroup; 
  /// <summary>
  /// When false, ChangeBackground, ChangeActors, Show, ShowQuestFurmula and the label part of
  /// SupportingActorInfo return early.
  /// </summary>
  public bool storyEditingMode = true; 
  /// <summary>
  /// Page of ten movies shown in the chart; page 2 shows movies 20 onward.
  /// </summary>
  public int formulaPage; 
  public float scaleFactor = 70f; 
  /// <summary>
  /// Divisor turning difficulty points into bar heights; with 100, a difficulty of 40 gives a y
  /// scale of 0.4.
  /// </summary>
  [HideInInspector] 
  public float amarScaleFactor = 100f; 
  /// <summary>
  /// Tallies everything in one pass over all stories. For relationship stories it counts the first
  /// plane's supporting actor; for every story that is not NoStory it counts the first plane's
  /// actor and the background. Only in editing mode does it then write the totals into the info
  /// labels and flag the current movie when its film name is empty or its relationship points are
  /// all zero. It reads plane[0] of every story, so each story needs at least one plane.
  /// </summary>
  public void SupportingActorInfo() { int DirectorCount = 0; int ZhilaCount = 0; int LeylaCount = 0; int EsiCount = 0; int DirectorStoryCount = 0; 
   int ZhilaStoryCount = 0; 
   int LeylaStoryCount = 0; 
   int EsiStoryCount = 0; 
   int RaminStoryCount = 0; 
   int SohrabStoryCount = 0; 
   int AnahitaStoryCount = 0; 
   int StudioCount = 0; 
   int CafeCount = 0; 
   int BackStreetCount = 0; 
   int DarakehCount = 0; 
   int NaderiCount = 0; 
   int BazaarCount = 0; 
   int AlleyCount = 0; 
   int StreetCount = 0; 
   int ToopkhooneCount = 0; 
   int Cafe_LalezarCount = 0; 
   int BazdashtgahCount = 0; 
   int GarageCount = 0; 
   int CityACount = 0; 
   int CityBCount = 0; 
   // Relationship stories are counted twice: once in the relationship tallies here and again in
   // the general tallies below, which cover every kind except NoStory.
   for (int s = 0; s < story.Count; s++) { if (story[s].storyTellingKind == StoryTellingKind.Releationship) { if (story[s].plane[0].supportActor == ActorKind.Leyla) { LeylaCount++; } // if leyla 
     if (story[s].plane[0].supportActor == ActorKind.Zhila) { ZhilaCount++; } // if zhila 
     if (story[s].plane[0].supportActor == ActorKind.Director) { DirectorCount++; } // if director 
     if (story[s].plane[0].supportActor == ActorKind.Esi) { EsiCount++; } // if Esi 
    } 
    if (story[s].storyTellingKind != StoryTellingKind.NoStory) { if (story[s].plane[0].supportActor == ActorKind.Leyla) { LeylaStoryCount++; } // if leyla 
     if (story[s].plane[0].supportActor == ActorKind.Zhila) { ZhilaStoryCount++; } // if zhila 
     if (story[s].plane[0].supportActor == ActorKind.Director) { DirectorStoryCount++; } // if director 
     if (story[s].plane[0].supportActor == ActorKind.Esi) { EsiStoryCount++; } 
     if (story[s].plane[0].supportActor == ActorKind.Ramin) { RaminStoryCount++; } 
     if (story[s].plane[0].supportActor == ActorKind.Sohrab) { SohrabStoryCount++; } 
     if (story[s].plane[0].supportActor == ActorKind.Anahita) { AnahitaStoryCount++; } 
     // Background kinds not listed in this switch fall through without being counted.
     switch (story[s].bakgroundKind) { case BackgroundKind.Studio: StudioCount++; break; case BackgroundKind.Cafe: CafeCount++; break; case BackgroundKind.BackStreet: BackStreetCount++; break; case BackgroundKind.Darakeh: DarakehCount++; break; case BackgroundKind.Naderi: NaderiCount++; break; case BackgroundKind.Bazaar: BazaarCount++; break; case BackgroundKind.Alley: AlleyCount++; break; case BackgroundKind.Street: StreetCount++; break; case BackgroundKind.Toopkhooneh: ToopkhooneCount++; break; case BackgroundKind.Cafe_Lalehzar: Cafe_LalezarCount++; break; case BackgroundKind.Bazdashtgah: BazdashtgahCount++; break; case BackgroundKind.Garage: GarageCount++; break; case BackgroundKind.CityA: CityACount++; break; case BackgroundKind.CityB: CityBCount++; break; } } 
   } if (!storyEditingMode) { return; } 
    // Counting always runs; the labels are written only in editing mode, after the early return
    // above.
    supportingActor_info.text = DirectorCount + "  " + Fa.faConvert("کارگردان") + "\n" + ZhilaCount + "  " + Fa.faConvert("ژیلا") + "\n" + LeylaCount + "  " + Fa.faConvert("لیلا") + "\n" + EsiCount + "  " + Fa.faConvert("اسی"); 
    UpdateTexts(supportingActor_info.transform, new Vector2(0, -32)); 
    supportingActor_StoryExist_info.text = DirectorStoryCount + "  " + Fa.faConvert("کارگردان") + "\n" + ZhilaStoryCount + "  " + Fa.faConvert("ژیلا") + "\n" + LeylaStoryCount + "  " + Fa.faConvert("لیلا") + "\n" + EsiStoryCount + "  " + Fa.faConvert("اسی") + "\n" + RaminStoryCount + "  " + Fa.faConvert("رامین") + "\n" + SohrabStoryCount + "  " + Fa.faConvert("سهراب") + "\n" + AnahitaStoryCount + "  " + Fa.faConvert("آناهیتا"); 
    UpdateTexts(supportingActor_StoryExist_info.transform, new Vector2(0, -32)); 
    backgroundKind_info.text = "Studio  " + StudioCount + "\nCafe  " + CafeCount + "\nBackStreet  " + BackStreetCount + "\nDarakeh  " + DarakehCount + "\nNaderi  " + NaderiCount + "\nBazaar  " + BazaarCount + "\nAlley  " + AlleyCount + "\nStreet  " + StreetCount + "\nToopkhooneh  " + ToopkhooneCount + "\nCafe_Lalehzar  " + Cafe_LalezarCount + "\nBazdashtGah  " + BazdashtgahCount + "\nGarage  " + GarageCount + "\nCityA  " + CityACount + "\nCityB  " + CityBCount; 
    // An empty film name is replaced by a banner so the missing name stands out in the editor.
    string myFilmName = Fa.faConvert(story[sequence].filmName); 
    if (myFilmName == string.Empty) { myFilmName = "##########\n##########\n##########\nSet Film Name!\n##########\n##########\n##########"; } 
    // Each flag is true only when that actor's point is zero in all four answers of the current
    // plane.
    bool dZero = story[sequence].plane[plane].answer[0].director_Point == 0 && story[sequence].plane[plane].answer[1].director_Point == 0 && story[sequence].plane[plane].answer[2].director_Point == 0 && story[sequence].plane[plane].answer[3].director_Point == 0; 
    bool eZero = story[sequence].plane[plane].answer[0].esi_Point == 0 && story[sequence].plane[plane].answer[1].esi_Point == 0 && story[sequence].plane[plane].answer[2].esi_Point == 0 && story[sequence].plane[plane].answer[3].esi_Point == 0; 
    bool zZero = story[sequence].plane[plane].answer[0].zhila_Point == 0 && story[sequence].plane[plane].answer[1].zhila_Point == 0 && story[sequence].plane[plane].answer[2].zhila_Point == 0 && story[sequence].plane[plane].answer[3].zhila_Point == 0; 
    bool lZero = story[sequence].plane[plane].answer[0].leyla_Point == 0 && story[sequence].plane[plane].answer[1].leyla_Point == 0 && story[sequence].plane[plane].answer[2].leyla_Point == 0 && story[sequence].plane[plane].answer[3].leyla_Point == 0; 
    string actorNotDefine = string.Empty; 
    // The warning is added only for relationship stories where no answer changes any of the four
    // tracked actor values that Answer applies for choices 0 and 3.
    if (story[sequence].storyTellingKind == StoryTellingKind.Releationship && dZero && eZero && zZero && lZero) { actorNotDefine = "\n\n\n^^^^^^^^^\n^^^^^^^^^\nChange Actor Values\n^^^^^^^^^\n^^^^^^^^^\n"; } 
    filmName_info.text = myFilmName + actorNotDefine; 
    UpdateTexts(filmName_info.transform, new Vector2(300, -10)); 
   } 
   /// <summary>
   /// Flips every object in finalizeAssets to the opposite of the first object's current state, so
   /// the set turns on or off together. Element 0 is read first, so the array must not be empty.
   /// </summary>
   public void Finalizin() { finalized = finalizeAssets[0].activeSelf; for (int i = 0; i < finalizeAssets.Length; i++) { finalizeAssets[i].SetActive(!finalized); } }

  /// <summary>
  /// Hides both editor canvases at startup; ShowEditorPaperMode always turns the quest canvas off
  /// and sets the tester canvas to the given value.
  /// </summary>
  void Awake() { ShowEditorPaperMode(false); }
  /// <summary>
  /// Types one more word of the plane's three question lines per call and re-invokes itself every
  /// typingSpeed seconds until TypeIn sets typingDone, then writes the full converted text at once.
  /// ResetTypes and NextPage cancel the pending call by this name.
  /// </summary>
  void TypeMainQuest() {
   string line1 = story[sequence].plane[plane].mainQuestLine1;
   string line2 = story[sequence].plane[plane].mainQuestLine2;
   string line3 = story[sequence].plane[plane].mainQuestLine3;
   string thisFunction = "TypeMainQuest";
   TypeIn(line1, line2, line3, mainQuestFirst_Text);
   // Each pass shows one more word, so a three-word line needs three passes, about 0.6 seconds at
   // the default typingSpeed of 0.2.
   if (!typingDone) {
    Invoke(thisFunction, typingSpeed);
   } else {
    string finalText = Fa.faConvert(line1) + "\n" + Fa.faConvert(line2) + "\n" + Fa.faConvert(line3);
    mainQuestFirst_Text.text = finalText; 
    // Moves up one unit and back, a zero net move, before the anchored position is set below.
    mainQuestFirst_Text.gameObject.transform.Translate(Vector3.up); 
    mainQuestFirst_Text.gameObject.transform.Translate(Vector3.down); } 
    // Runs on every call, whether typing or done, so the text stays anchored at mainTextPosition.
    mainQuestFirst_Text.gameObject.GetComponent<RectTransform>().anchoredPosition = mainTextPosition; } 
    /// <summary>
    /// Same typing loop as TypeMainQuest, but for the three complete-answer lines of the answer
    /// selected by currentAnswer.
    /// </summary>
    void TypeCompleteAnswer() { string line1 = story[sequence].plane[plane].answer[currentAnswer].complete_Answers_1; 
    string line2 = story[sequence].plane[plane].answer[currentAnswer].complete_Answers_2; 
    string line3 = story[sequence].plane[plane].answer[currentAnswer].complete_Answers_3; 
    string thisFunction = "TypeCompleteAnswer"; 
    TypeIn(line1, line2, line3, completeAnswer_Text); 
    if (!typingDone) { Invoke(thisFunction, typingSpeed); } else { string finalText = Fa.faConvert(line1) + "\n" + Fa.faConvert(line2) + "\n" + Fa.faConvert(line3); 
     completeAnswer_Text.text = finalText; 
     completeAnswer_Text.gameObject.transform.Translate(Vector3.up); 
     completeAnswer_Text.gameObject.transform.Translate(Vector3.down); 
    } completeAnswer_Text.gameObject.GetComponent<RectTransform>().anchoredPosition = mainTextPosition; } 
    /// <summary>
    /// Same typing loop for the chosen answer's three reaction lines; NextPage cancels it by name
    /// when the player skips ahead.
    /// </summary>
    void TypeReaction() { string line1 = story[sequence].plane[plane].answer[currentAnswer].react_1; 
    string line2 = story[sequence].plane[plane].answer[currentAnswer].react_2; 
    string line3 = story[sequence].plane[plane].answer[currentAnswer].react_3; 
    string thisFunction = "TypeReaction"; 
    TypeIn(line1, line2, line3, Reaction_Text); if (!typingDone) { Invoke(thisFunction, typingSpeed); } 
    else { string finalText = Fa.faConvert(line1) + "\n" + Fa.faConvert(line2) + "\n" + Fa.faConvert(line3); 
     Reaction_Text.text = finalText; 
     Reaction_Text.gameObject.transform.Translate(Vector3.up); 
     Reaction_Text.gameObject.transform.Translate(Vector3.down); 
    } Reaction_Text.gameObject.GetComponent<RectTransform>().anchoredPosition = 
     mainTextPosition; 
   } 
   public float normalSmaple = 0.3f; 
   /// <summary>
   /// Must run before each new typed page. It clears the shared word and line counters and cancels
   /// any pending typing call; without it, a new page would continue from the old word index or two
   /// loops would write at once.
   /// </summary>
   void ResetTypes() { typedText = string.Empty; typingDone = false; currentTypingWord = 0; currentTyping_Line = 0; CancelInvoke("TypeCompleteAnswer"); 
    CancelInvoke("TypeMainQuest"); 
    CancelInvoke("TypeReaction"); 
   } 
   /// <summary>
   /// Text shown so far; TypeIn rebuilds it on every call from the three output lines.
   /// </summary>
   public string typedText = string.Empty; 
   /// <summary>
   /// Earlier lines keep their last full value while later lines type, so the displayed text can
   /// join all three.
   /// </summary>
   string outputLine1 = string.Empty; 
   string outputLine2 = string.Empty; 
   string outputLine3 = string.Empty; 
   /// <summary>
   /// Index of the last word to show on the current line; reset to 0 when a line ends.
   /// </summary>
   public int currentTypingWord; 
   /// <summary>
   /// Line currently being typed: 0, 1 or 2.
   /// </summary>
   public int currentTyping_Line; 
   public float typingSpeed = 0.2f; 
   public bool typingDone; 
   /// <summary>
   /// Advances the typing state by one word and writes the result to textComponent, playing the
   /// type sound at a random pitch between 0.5 and 1.9. Each call rebuilds the current line from
   /// word currentTypingWord down to word 0, each word passed through Fa.faConvert and preceded by
   /// a space. For "a b c" with currentTypingWord 1, the line becomes " b a".
   /// </summary>
   public void TypeIn(string line1, string line2, string line3, Text textComponent) { typingDone = false; if ((type_sound != null) && (Application.isPlaying)) { type_sound.pitch = UnityEngine.Random.Range(0.5f, 1.9f); type_sound.Play(); 
    } string[] line = line1.Split(); 
    string[] line2a = line2.Split(); 
    string[] line3a = line3.Split(); 
    // An empty first line returns before any counter moves, so typingDone stays false and the
    // calling Type method keeps rescheduling itself. Split with no arguments splits on whitespace,
    // so double spaces produce empty words that still take a step.
    if (line1 == string.Empty) { return; } 
    switch (currentTyping_Line) { case 0: outputLine1 = string.Empty; 
     // The loop walks backward from the current word, so words land in the reverse order of the
     // source line.
     if (currentTypingWord < line.Length) { for (int i = currentTypingWord; i > (-1); i--) { outputLine1 = outputLine1 + " " + Fa.faConvert(line[i]); } } 
     currentTypingWord++; 
     if (currentTypingWord >= line.Length) { currentTyping_Line++; currentTypingWord = 0; } 
     typedText = outputLine1; break; 
     case 1: outputLine2 = string.Empty; 
     if (currentTypingWord < line2a.Length) { for (int i = currentTypingWord; i > (-1); i--) { outputLine2 = outputLine2 + " " + Fa.faConvert(line2a[i]); } } 
     currentTypingWord++; 
     if (currentTypingWord >= line2a.Length) { currentTyping_Line++; currentTypingWord = 0; } 
     typedText = outputLine1 + "\n" + outputLine2; break; 
     case 2: outputLine3 = string.Empty; 
     if (currentTypingWord < line3a.Length) { for (int i = currentTypingWord; i > (-1); i--) { outputLine3 = outputLine3 + " " + Fa.faConvert(line3a[i]); } } 
     currentTypingWord++; 
     if (currentTypingWord >= line3a.Length) { typingDone = true; } typedText = outputLine1 + "\n" + outputLine2 + "\n" + outputLine3; break; } 
     textComponent.text = typedText; 
     textComponent.gameObject.transform.Translate(Vector3.up); 
     textComponent.gameObject.transform.Translate(Vector3.down); 
    } 
    /// <summary>
    /// Logs every story and plane whose question, short answers, complete answers or reactions
    /// contain word, giving the story number one-based and the plane zero-based. The empty check
    /// matters because IndexOf with an empty string returns 0, which would match every field. Each
    /// plane must have four answers, since answers 0 to 3 are read directly.
    /// </summary>
    public void SearchForWord(string word) { if (word == string.Empty) { return; } 
     for (int i = 0; i < story.Count; i++) { int j = i + 1; 
      // The loop variable plane hides the plane field inside this method, so the field is left
      // unchanged by the search.
      for (int plane = 0; plane < story[i].plane.Count; plane++) { if ((story[i].plane[plane].mainQuestLine1.IndexOf(word) != -1) || (story[i].plane[plane].mainQuestLine2.IndexOf(word) != -1) || (story[i].plane[plane].mainQuestLine3.IndexOf(word) != -1)) { Debug.Log("find main quest " + Fa.faConvert(word) + " in seq " + j + " / plane " + plane); } 
       if ((story[i].plane[plane].answer[0].short_Answer.IndexOf(word) != -1) || (story[i].plane[plane].answer[1].short_Answer.IndexOf(word) != -1) || (story[i].plane[plane].answer[2].short_Answer.IndexOf(word) != -1) || (story[i].plane[plane].answer[3].short_Answer.IndexOf(word) != -1)) { Debug.Log("find short answer " + Fa.faConvert(word) + " in seq " + j + " / plane " + plane); } 
       if ((story[i].plane[plane].answer[0].complete_Answers_1.IndexOf(word) != -1) || (story[i].plane[plane].answer[0].complete_Answers_2.IndexOf(word) != -1) || (story[i].plane[plane].answer[0].complete_Answers_3.IndexOf(word) != -1)) { Debug.Log("find complete answer 1 " + Fa.faConvert(word) + " in seq " + j + " / plane " + plane); } 
       if ((story[i].plane[plane].answer[1].complete_Answers_1.IndexOf(word) != -1) || (story[i].plane[plane].answer[1].complete_Answers_2.IndexOf(word) != -1) || (story[i].plane[plane].answer[1].complete_Answers_3.IndexOf(word) != -1)) { Debug.Log("find complete answer 2 " + Fa.faConvert(word) + " in seq " + j + " / plane " + plane); } 
       if ((story[i].plane[plane].answer[2].complete_Answers_1.IndexOf(word) != -1) || (story[i].plane[plane].answer[2].complete_Answers_2.IndexOf(word) != -1) || (story[i].plane[plane].answer[2].complete_Answers_3.IndexOf(word) != -1)) { Debug.Log("find complete answer 3 " + Fa.faConvert(word) + " in seq " + j + " / plane " + plane); } 
       if ((story[i].plane[plane].answer[3].complete_Answers_1.IndexOf(word) != -1) || (story[i].plane[plane].answer[3].complete_Answers_2.IndexOf(word) != -1) || (story[i].plane[plane].answer[3].complete_Answers_3.IndexOf(word) != -1)) { Debug.Log("find complete answer 4 " + Fa.faConvert(word) + " in seq " + j + " / plane " + plane); } 
       if ((story[i].plane[plane].answer[0].react_1.IndexOf(word) != -1) || (story[i].plane[plane].answer[0].react_2.IndexOf(word) != -1) || (story[i].plane[plane].answer[0].react_3.IndexOf(word) != -1)) { Debug.Log("find react 1 " + Fa.faConvert(word) + " in seq " + j + " / plane " + plane); } 
       if ((story[i].plane[plane].answer[1].react_1.IndexOf(word) != -1) || (story[i].plane[plane].answer[1].react_2.IndexOf(word) != -1) || (story[i].plane[plane].answer[1].react_3.IndexOf(word) != -1)) { Debug.Log("find react 2 " + Fa.faConvert(word) + " in seq " + j + " / plane " + plane); } 
       if ((story[i].plane[plane].answer[2].react_1.IndexOf(word) != -1) || (story[i].plane[plane].answer[2].react_2.IndexOf(word) != -1) || (story[i].plane[plane].answer[2].react_3.IndexOf(word) != -1)) { Debug.Log("find react 3 " + Fa.faConvert(word) + " in seq " + j + " / plane " + plane); } 
       if ((story[i].plane[plane].answer[3].react_1.IndexOf(word) != -1) || (story[i].plane[plane].answer[3].react_2.IndexOf(word) != -1) || (story[i].plane[plane].answer[3].react_3.IndexOf(word) != -1)) { Debug.Log("find react 4 " + Fa.faConvert(word) + " in seq " + j + " / plane " + plane); } // if find word in any string 
      } // for plane 
     } // for i ( main story ) 
    } // searching function 

    /// <summary>
    /// //1-Background
    /// </summary>
    public void ChangeBackground() { 
     // Enables only the background whose array index equals the story's BackgroundKind value, so
     // Backgrounds must be ordered like that enum; it then refreshes the editor counts.
     if (!storyEditingMode) { return; } 
     
     foreach (GameObject item in Backgrounds) { item.SetActive(false); } 
     Backgrounds[(int)story[sequence].bakgroundKind].SetActive(true); 
     SupportingActorInfo(); 
    } 
    /// <summary>
    /// Writes the same actor into planes 0 to 3 of the current story, so that story must have at
    /// least four planes.
    /// </summary>
    public void SetActor(ActorKind actor) { for (int i = 0; i < 4; i++) { story[sequence].plane[i].supportActor = actor; } }
    /// <summary>
    /// //////////2-Actors
    /// </summary>

    public void ChangeActors() { 
     // Enables only the supporting actor object at the index of the current plane's ActorKind
     // value, so supportingActors must follow that enum's order.
     if (!storyEditingMode) { return; } 
     foreach (GameObject item in supportingActors) { item.SetActive(false); } 
     supportingActors[(int)story[sequence].plane[plane].supportActor].SetActive(true); 
     SupportingActorInfo(); 
   } 
   /// <summary>
   /// The two editor canvases are exclusive: each method forces the other canvas off, whatever show
   /// is.
   /// </summary>
   public void ShowEditorPaperMode(bool show) { testerCanvas.SetActive(show); 
    questCanvas.SetActive(false); 
   } 
   public void ShowEditorQuestMode(bool show) { questCanvas.SetActive(show); 
    testerCanvas.SetActive(false); 
   } 

   /// <summary>
   /// Called by Invoke half a second after Start; LoadLevel turns the same text back on.
   /// </summary>
   void RemoveWaiting() { waitingText.SetActive(false); }

   /// <summary>
   /// Order matters here. The story index comes from the saved level, a NoStory entry goes straight
   /// to LoadLevel, and the first page is drawn only when the tutorial is not showing; otherwise
   /// TutorialDone draws it.
   /// </summary>
   void Start() { 
    Invoke("RemoveWaiting", 0.5f); 
    // Any stored value other than 1, including a missing key read as 0, shows the tutorial.
    showTutorial = ObscuredPrefs.GetInt("storyTutorial") != 1; // 1 = Tutorial Checked Before
    tutorial.SetActive(showTutorial); 
    mySuperPower = ObscuredPrefs.GetString("SuperPower"); 
    // The currentAnswer set here is set to 0 again a few lines below, before any page is drawn.
    currentAnswer = SuperPowerToInt(mySuperPower); 
    RandomAnswerPose(false); 
    myLevel = ObscuredPrefs.GetInt("level"); 
    sequence = myLevel; 
    // NoStory movies skip the dialogue: LoadLevel starts loading the next scene, and Start
    // continues after it returns.
    if (story[sequence].storyTellingKind == StoryTellingKind.NoStory) { LoadLevel(); } 
    
    fader.SetTrigger("show"); 
    // Every scene starts at the first page of the first plane.
    plane = 0; page = 0; currentAnswer = 0; 
    filmPart = ObscuredPrefs.GetInt("currentFilmPart"); 
    ChangeActors(); ChangeBackground(); 
    
    // ResetTypes clears the typing state before Show starts typing the question on page 0.
    if (!showTutorial) { ResetTypes(); Show(false); }  
   } 
   /// <summary>
   /// Maps the saved super power name to an answer index 0 to 3 and "Null" to -1; any other string,
   /// including an empty one, gives 0.
   /// </summary>
   public static int SuperPowerToInt(string name) { int myAnswer = 0; switch (name) { case "Courage": myAnswer = 0; break; case "SenceOfHumor": myAnswer = 1; break; case "Intelligence": myAnswer = 2; break; case "Artistic": myAnswer = 3; break; case "Null": myAnswer = -1; break; } return myAnswer; } 
   /// <summary>
   /// Ends the tutorial, stores 1 under "storyTutorial" so Start skips it next time, and draws the
   /// first page with fresh typing state.
   /// </summary>
   public void TutorialDone() { tutorial.SetActive(false); fader.SetTrigger("show"); if (Application.isPlaying) { click.Play(); } ObscuredPrefs.SetInt("storyTutorial", 1); ResetTypes(); Show(false); } 
   /// <summary>
   /// With defualtPose true, button i stays in slot i; otherwise Random.Range(0, 7) picks one of
   /// seven fixed permutations, each giving the four buttons four distinct slots. In case 1, button
   /// 0 goes to slot 3 and buttons 1 to 3 shift to slots 0 to 2. Both arrays need four entries.
   /// </summary>
   public void RandomAnswerPose(bool defualtPose) { if (defualtPose) { ranPoses = 0; } else { ranPoses = UnityEngine.Random.Range(0, 7); } switch (ranPoses) { case 0: answersObjects[0].localPosition = answersPositions[0]; answersObjects[1].localPosition = answersPositions[1]; answersObjects[2].localPosition = answersPositions[2]; answersObjects[3].localPosition = answersPositions[3]; break; case 1: answersObjects[0].localPosition = answersPositions[3]; answersObjects[1].localPosition = answersPositions[0]; answersObjects[2].localPosition = answersPositions[1]; answersObjects[3].localPosition = answersPositions[2]; break; case 2: answersObjects[0].localPosition = answersPositions[2]; answersObjects[1].localPosition = answersPositions[3]; answersObjects[2].localPosition = answersPositions[0]; answersObjects[3].localPosition = answersPositions[1]; break; case 3: answersObjects[0].localPosition = answersPositions[1]; answersObjects[1].localPosition = answersPositions[2]; answersObjects[2].localPosition = answersPositions[3]; answersObjects[3].localPosition = answersPositions[0]; break; case 4: answersObjects[0].localPosition = answersPositions[3]; answersObjects[1].localPosition = answersPositions[0]; answersObjects[2].localPosition = answersPositions[2]; answersObjects[3].localPosition = answersPositions[1]; break; case 5: answersObjects[0].localPosition = answersPositions[0]; answersObjects[1].localPosition = answersPositions[3]; answersObjects[2].localPosition = answersPositions[1]; answersObjects[3].localPosition = answersPositions[2]; break; case 6: answersObjects[0].localPosition = answersPositions[2]; answersObjects[1].localPosition = answersPositions[1]; answersObjects[2].localPosition = answersPositions[3]; answersObjects[3].localPosition = answersPositions[0]; break; } } 
   /// <summary>
   /// The suspect count starts at 2 and grows by one every 30 levels, capped at 4: level 0 gives 2,
   /// level 29 gives 3, and level 59 and above give 4.
   /// </summary>
   public int GetFaceRecognizationSuspects(int gameLevel) { int suspects = 2 + (gameLevel + 1) / 30; if (suspects > 4) { suspects = 4; } return suspects; } 
   /// <summary>
   /// Sum of two capped parts: the suspect count and a rating of 1 + (level + 10) / 30, each capped
   /// at 4. Level 20 gives 2 + 2 = 4; level 80 gives 4 + 4 = 8.
   /// </summary>
   public int GetFaceRecognizationLevelDifficulty(int gameLevel) { int difficultyRandom = 2 + (gameLevel + 1) / 30; int difficultyRating = 1 + (gameLevel + 10) / 30; if (difficultyRandom > 4){ difficultyRandom = 4; } if (difficultyRating > 4) { difficultyRating = 4; } return difficultyRandom + difficultyRating; } 
   /// <summary>
   /// One-based number of the current movie.
   /// </summary>
   public int SequenceNumber() { return sequence + 1; } 
   /// <summary>
   /// For face-recognize quests the title is rebuilt from numbers. Difficulty minus suspects equals
   /// the capped rating part, because both methods compute the suspect part the same way; at level
   /// 20 this is 4 - 2 = 2, with 2 suspects. Other kinds use ChangeTitle with the film part's
   /// count.
   /// </summary>
   public string QuestTitle() { string questName = ChangeTitle(story[sequence].films[filmPart].questKind, story[sequence].films[filmPart].quest_Count); if (story[sequence].films[filmPart].questKind == QuestKind.FaceRecognize) { int difficultyRating = GetFaceRecognizationLevelDifficulty(sequence) - GetFaceRecognizationSuspects(sequence); questName = difficultyRating + " " + Fa.faConvert("مضنون، مجرم را پیدا کن .شواهد:") + " " + GetFaceRecognizationSuspects(sequence) + Fa.faConvert("از بین "); } return questName; } 
   /// <summary>
   /// Like QuestTitle, but for any level and film part, and without the face-recognize rewrite.
   /// </summary>
   public string GetQuestTitle(int level, int part) { return ChangeTitle(story[level].films[part].questKind, story[level].films[part].quest_Count); } 
   /// <summary>
   /// Target speed for top-speed quests: 50 plus 15 per count, so count 3 gives 95.
   /// </summary>
   public static int NeedForSpeed(int count) { return 50 + count * 15; } 
   /// <summary>
   /// Builds the quest title for a kind and count. For several kinds a count below 2 picks a
   /// wording without the number; Null and unlisted kinds return an empty string. The count is
   /// appended after the converted text, while for top speed NeedForSpeed's value goes before it.
   /// </summary>
   public static string ChangeTitle(QuestKind current, int count) { string text = string.Empty; switch (current) { case QuestKind.Kill: text = Fa.faConvert(" نفر رو نفله کن") + count; break; 
        case QuestKind.Chack: if (count < 2) { text = Fa.faConvert(" چک بزن") + count; } else { text = Fa.faConvert(" تا چک بزن") + count; } break; case QuestKind.Pekhe: if (count < 2) { text = Fa.faConvert("یه دونه پخ کن"); } else { text = Fa.faConvert(" تا پخ کن") + count; } break; case QuestKind.Zaye: text = Fa.faConvert(" نفر رو ضایع کن") + count; break; case QuestKind.Arbade: if (count < 2) { text = Fa.faConvert(" عربده بزن") + count; } else { text = Fa.faConvert(" تا عربده بزن") + count; } break; case QuestKind.Null: break; 
        case QuestKind.Technique: if (count < 2) { text = Fa.faConvert(" یه فن بزن"); } else { text = Fa.faConvert(" تا فن بزن") + count; } break;

        case QuestKind.KickAvoid: if (count < 2) { text = Fa.faConvert("یه بار از لگد جاخالی بده"); } else { text = Fa.faConvert(" بار از لگد جاخالی بده") + count; } break;

        case QuestKind.PistolAvoid: if (count < 2) { text = Fa.faConvert(" یه بار تفنگشو غلاف کن"); } else { text = Fa.faConvert(" بار تفنگشو غلاف کن") + count; } break;

        case QuestKind.St_EndLine: 
         text = Fa.faConvert("از خط پایان رد شو"); 
         break;

        case QuestKind.St_Nitro: if (count < 2) { text = Fa.faConvert("یه بار نیترو بزن"); } else { text = Fa.faConvert(" بار نیترو بزن") + count; } break;

        case QuestKind.St_NoDamage: 
         text = Fa.faConvert("بدون خط و خش تا آخر"); 
         break;

        case QuestKind.St_TopSpeed: 
         text = NeedForSpeed(count) + Fa.faConvert("سرعتت باید برسه به "); 
         break;

        case QuestKind.Po_Evidence: if (count < 2) { text = Fa.faConvert("یه سر نخ پیدا کن"); } else { text = Fa.faConvert(" تا سر نخ پیدا کن") + count; } break; case QuestKind.Po_Key: 
         text = Fa.faConvert("کلید مخفی رو پیدا کن"); 
         break; 
        case QuestKind.St_StopAtEnd: 
         text = Fa.faConvert("رو خط پایان ماشینو نگه دار"); 
         break; 
        case QuestKind.Po_HiddenHouse: 
         text = Fa.faConvert("وارد خونه مخفی شو"); 
         break; 
        case QuestKind.FaceRecognize: 
         text = Fa.faConvert("مجرم را پیدا کن"); 
         break; 
       } return text; } 
   /// <summary>
   /// Returns a fixed hint for each quest kind, independent of any count; Null returns an empty
   /// string.
   /// </summary>
   public static string ChangeHint(QuestKind current) { string text = string.Empty; switch (current) { case QuestKind.Kill: text = Fa.faConvert("به جایی که دفاع میکنه ضربه نزن"); break; case QuestKind.Chack: text = Fa.faConvert("چک با دفاع کردن پر میشه"); break; case QuestKind.Pekhe: text = Fa.faConvert("پخ با ضربه متوالی پر میشه"); break; case QuestKind.Zaye: text = Fa.faConvert("ضایع با چک پر میشه"); break; case QuestKind.Arbade: text = Fa.faConvert("عربده با پخه پر میشه"); break; case QuestKind.Null: break; case QuestKind.Technique: text = Fa.faConvert("منتظر بمون تا زمان فن برسه"); break; 
        case QuestKind.PistolAvoid: text = Fa.faConvert("تا اومد هفت تیر بکشه بزنش!"); break; case QuestKind.KickAvoid: text = Fa.faConvert("با کشیدن رو تصویر از لگدش جاخالی بده"); break; case QuestKind.St_EndLine: text = Fa.faConvert("چشمت به زمان باشه"); break; case QuestKind.St_Nitro: 
         text = Fa.faConvert("تو راه کپسول جمع کن") + "\n" + Fa.faConvert("بموقع از نیترو استفاده کن!"); break; case QuestKind.St_NoDamage: text = Fa.faConvert("ماشین ها ترمز هم دارن!"); break; 
        case QuestKind.St_TopSpeed: text = Fa.faConvert("گازشو بگیر تا میتونی"); break; 
        case QuestKind.Po_Evidence: text = Fa.faConvert("از ذره بین استفاده کن"); break; 
        case QuestKind.Po_Key: text = Fa.faConvert("همه جا رو باید بگردی"); break;

        case QuestKind.St_StopAtEnd: text = Fa.faConvert("رو خط پایان ترمزو بگیر و تکون نخور"); break;

        case QuestKind.Po_HiddenHouse: text = Fa.faConvert("اول کلیدشو پیدا کن"); break;

        case QuestKind.FaceRecognize: 
         text = Fa.faConvert("به حرف های شاهد ها گوش کن"); 
         break; 
       } 
       return text; 
      } 
      /// <summary>
      /// Builds the news line for a quest. Most kinds place the count between two converted pieces,
      /// single-goal kinds ignore it, and Null returns an empty string.
      /// </summary>
      public static string ChangeMagNews(QuestKind current, int count) { string text = string.Empty; switch (current) { case QuestKind.Kill: text = Fa.faConvert(" نفر را نفله کرد") + count + Fa.faConvert("در آخرین صحنه فیلم "); break; case QuestKind.Chack: text = Fa.faConvert(" نفر سیلی زد!") + count + Fa.faConvert("در آخرین صحنه فیلم به "); break; case QuestKind.Pekhe: text = Fa.faConvert(" نفر را ترساند") + count + Fa.faConvert("در یکی از صحنه های فیلم "); break; case QuestKind.Zaye: text = Fa.faConvert(" نفر را ضایع کرد!") + count + Fa.faConvert("در یک صحنه ی بیاد ماندنی "); break; case QuestKind.Arbade: text = Fa.faConvert(" نفر عربده کشید!") + count + Fa.faConvert("در جذابترین قسمت فیلم بر سر "); break; case QuestKind.Null: break; case QuestKind.Technique: text = Fa.faConvert(" نفر را ضربه کرد!") + count + Fa.faConvert("با استفاده از فنون زیبای کشیت"); break; case QuestKind.KickAvoid: text = Fa.faConvert(" بار جاخالی داد!") + count + Fa.faConvert("در مقابل حریف های رزمی کار "); break; case QuestKind.PistolAvoid: text = Fa.faConvert(" بار تفنگشان را غلاف کرد") + count + Fa.faConvert("حتی اصلحه هم جلویش را نگرفت و "); break; 
        case QuestKind.St_EndLine: text = Fa.faConvert(" در میان تعجب همه از خط پایان گذشت!"); break; case QuestKind.St_Nitro: text = Fa.faConvert(" بار نیترو زد!") + count + Fa.faConvert("در یک صحنه تعقیب و گریز "); break; 
        case QuestKind.St_NoDamage: text = Fa.faConvert("در اون صحنه ماشین سواری حتی یک خش هم به ماشین نیافتاد"); break; case QuestKind.St_TopSpeed: text = Fa.faConvert("رساند") + count + Fa.faConvert("در صحنه ای نفس گیر سرعت ماشین را به "); break; 
        case QuestKind.Po_Evidence: text = Fa.faConvert(" سر نخ پیدا کرد") + count + Fa.faConvert("در صحنه جرم "); break; 
        case QuestKind.Po_Key: text = Fa.faConvert("با استفاده از هوش پلیسی اش کلید مخفی را پیدا کرد"); break;

        case QuestKind.St_StopAtEnd: text = Fa.faConvert("با تمام سرعت او موانع جاخالی داد و دقیقا ماشین را در آخر مسیر نگه داشت"); break;

        case QuestKind.Po_HiddenHouse: text = Fa.faConvert("براحتی آب خوردن وارد خونه مخفی شد"); break;

        case QuestKind.FaceRecognize: text = Fa.faConvert("پس از بازپرسی ها مجرم را پیدا کرد"); break; 
       } return text; 
      }
      /// <summary>
      /// A press while typing finishes the page instead of advancing: Show(true) writes the full
      /// texts without typing and the pending calls are cancelled. Page 1 waits for an answer, so
      /// the skip never applies there.
      /// </summary>
      public void NextPage() { 
       if ((!typingDone) && (page != 1)) { Show(true); 
        typingDone = true; 
        CancelInvoke("TypeCompleteAnswer"); 
        CancelInvoke("TypeMainQuest"); 
        CancelInvoke("TypeReaction"); 
        if (Application.isPlaying) { click.Play(); } 
        return; } 
        ResetTypes(); 
       // At page 4 further presses do nothing: for most kinds only from plane 1 onward, and for
       // AutoSelect from any plane.
       bool maximumPage = (page >= 4 && plane >= 1); if (story[sequence].storyTellingKind == StoryTellingKind.AutoSelect) { maximumPage = (page >= 4); } 
       if (maximumPage) { return; } 
                                    // PlaySound
       if (Application.isPlaying) { click.Play(); } 
       
       // QuestAnswer and Releationship step through all four pages, while Chat kinds and
       // AutoSelect step by two, showing only pages 0 and 2. Reaching page 4 fades out and loads
       // the level after one second. Chat_k first moves to the next plane until plane k-1 is done,
       // so Chat_2 plays planes 0 and 1.
       switch (story[sequence].storyTellingKind) { case StoryTellingKind.QuestAnswer: 
         ++page; if (page == 4) { Invoke("LoadLevel", 1); 
          fader.SetTrigger("fade"); return; } 
          break; 

         // Pages 0 then 2, so chat planes never show the answers page.
         case StoryTellingKind.Chat_1: 
         page = page + 2; 
         if (page == 4) { if (plane >= 0) { Invoke("LoadLevel", 1); fader.SetTrigger("fade"); return; } 
          page = 0; ++plane; } 
          break; 
         case StoryTellingKind.Chat_2: page = page + 2; 
          if (page == 4) { if (plane >= 1) { Invoke("LoadLevel", 1); fader.SetTrigger("fade"); return; } 
           page = 0; ++plane; } 
           break; 
          case StoryTellingKind.Chat_3: page = page + 2; 
           if (page == 4) { if (plane >= 2) { Invoke("LoadLevel", 1); fader.SetTrigger("fade"); return; } 
            page = 0; ++plane; } 
            break; 
           case StoryTellingKind.Chat_4: page = page + 2; 
            if (page == 4) { if (plane >= 3) { Invoke("LoadLevel", 1); fader.SetTrigger("fade"); return; } 
             page = 0; ++plane; } 
             break; 
            case StoryTellingKind.AutoSelect: page = page + 2; 
             if (page == 4) { Invoke("LoadLevel", 1); 
              fader.SetTrigger("fade"); return; } 
              break; 
             case StoryTellingKind.Releationship: ++page; 
              if (page == 4) { Invoke("LoadLevel", 1); 
               fader.SetTrigger("fade"); return; } 
               break; 
              // NoStory loads directly and then still redraws through Show below.
              case StoryTellingKind.NoStory: 
              LoadLevel(); 
              break; 
             } 
             Show(false); 
            } 
            /// <summary>
            /// Adds change to the int stored under the actor's enum name; a missing key reads as 0,
            /// so a first change of 3 stores 3.
            /// </summary>
            void ChangeRelationship(ActorKind actor, int change) { string actor_string = actor.ToString(); 
             ObscuredPrefs.SetInt(actor_string, ObscuredPrefs.GetInt(actor_string) + change); 
            } 
            /// <summary>
            /// Label shown after choosing answer myChoose; its wording depends on the story kind,
            /// and other kinds leave it empty. For choice 0 in a relationship story, the Director
            /// and Esi actors get a different word from the others.
            /// </summary>
            public string GetPlusText(int myChoose) { 
             string myText = string.Empty; switch (myChoose) { 
              case 0: switch (story[sequence].storyTellingKind) { 
                case StoryTellingKind.QuestAnswer: 
                myText = " + " + Fa.faConvert("شجاعت"); 
                break; 
                case StoryTellingKind.Releationship: 
                myText = " + " + Fa.faConvert("علاقه"); 
                switch (story[sequence].plane[plane].supportActor) { case ActorKind.Director: myText = " + " + Fa.faConvert("رفاقت"); break; case ActorKind.Esi: myText = " + " + Fa.faConvert("رفاقت"); break; } break; } break; 
              case 1: switch (story[sequence].storyTellingKind) { case StoryTellingKind.QuestAnswer: myText = " + " + Fa.faConvert("شوخ طبعی"); break; case StoryTellingKind.Releationship: myText = " + " + Fa.faConvert("احترام"); break; } break; 
              case 2: switch (story[sequence].storyTellingKind) { case StoryTellingKind.QuestAnswer: myText = " + " + Fa.faConvert("هوش"); break; case StoryTellingKind.Releationship: myText = " + " + Fa.faConvert("بی خیالی"); break; } break; 
              case 3: switch (story[sequence].storyTellingKind) { case StoryTellingKind.QuestAnswer: myText = " + " + Fa.faConvert("هنرمندی"); break; case StoryTellingKind.Releationship: myText = " + " + Fa.faConvert("تمسخر"); break; } break; 
             } 
             
             // An Anahita supporting actor replaces whatever label was chosen with "!".
             if (story[sequence].plane[plane].supportActor == ActorKind.Anahita) { myText = "!"; } 
             return myText; 
            } 
            /// <summary>
            /// Records the choice, then updates saved stats. In QuestAnswer stories each choice
            /// adds 1 to its own key. In relationship stories, choices 0 and 3 add this answer's
            /// points to four actors, while choices 1 and 2 add 1 to a single key. Then it shows
            /// the plus label and calls NextPage, which advances because page 1 bypasses the typing
            /// skip.
            /// </summary>
            public void Answer(int myChoose) { 
             currentAnswer = myChoose; 
             switch (myChoose) { 
              case 0: switch (story[sequence].storyTellingKind) { case StoryTellingKind.QuestAnswer: ObscuredPrefs.SetInt("courae", ObscuredPrefs.GetInt("courae") + 1); break; 
                case StoryTellingKind.Releationship: ChangeRelationship(ActorKind.Director, story[sequence].plane[plane].answer[myChoose].director_Point); ChangeRelationship(ActorKind.Esi, story[sequence].plane[plane].answer[myChoose].esi_Point); ChangeRelationship(ActorKind.Zhila, story[sequence].plane[plane].answer[myChoose].zhila_Point); ChangeRelationship(ActorKind.Leyla, story[sequence].plane[plane].answer[myChoose].leyla_Point); break; } break; 
              case 1: switch (story[sequence].storyTellingKind) { case StoryTellingKind.QuestAnswer: ObscuredPrefs.SetInt("sensofhumor", ObscuredPrefs.GetInt("sensofhumor") + 1); break; case StoryTellingKind.Releationship: ObscuredPrefs.SetInt("respect", ObscuredPrefs.GetInt("respect") + 1); break; } break; 
              case 2: switch (story[sequence].storyTellingKind) { case StoryTellingKind.QuestAnswer: ObscuredPrefs.SetInt("intelligence", ObscuredPrefs.GetInt("intelligence") + 1); break; case StoryTellingKind.Releationship: ObscuredPrefs.SetInt("nevermind", ObscuredPrefs.GetInt("nevermind") + 1); break; } break; 
              case 3: switch (story[sequence].storyTellingKind) { case StoryTellingKind.QuestAnswer: ObscuredPrefs.SetInt("artistic", ObscuredPrefs.GetInt("artistic") + 1); break; case StoryTellingKind.Releationship: ChangeRelationship(ActorKind.Director, story[sequence].plane[plane].answer[myChoose].director_Point); ChangeRelationship(ActorKind.Esi, story[sequence].plane[plane].answer[myChoose].esi_Point); ChangeRelationship(ActorKind.Zhila, story[sequence].plane[plane].answer[myChoose].zhila_Point); ChangeRelationship(ActorKind.Leyla, story[sequence].plane[plane].answer[myChoose].leyla_Point); break; } break; } 
              // GetPlusText runs while plane still refers to the answered plane, since NextPage is
              // called only afterwards.
              plusText_text.text = GetPlusText(myChoose); 
              plusText_animator.SetTrigger("show"); 
              NextPage(); 
            } 
            /// <summary>
            /// PatternValue sums enemy weights (n 0, Jahel 1, OO7 3, Boos1 5), so [Jahel, OO7, n]
            /// gives 4. QuestValue weights each quest kind's count; for example, Zaye with count 2
            /// gives 40, and face recognize uses the level's difficulty instead of the count.
            /// </summary>
            private int PatternValue(EnemyKind[] kinds) { int patternDifficulty = 0; 
             for (int a = 0; a < kinds.Length; a += 1) { switch (kinds[a]) { case EnemyKind.n: patternDifficulty = patternDifficulty + 0; break; case EnemyKind.Jahel: patternDifficulty = patternDifficulty + 1; break; case EnemyKind.Boos1: patternDifficulty = patternDifficulty + 5; break; case EnemyKind.OO7: patternDifficulty = patternDifficulty + 3; break; } } return patternDifficulty; } private int QuestValue(QuestKind kind, int count, int currentLevel) { int qestValue = 0; switch (kind) { case QuestKind.Kill: qestValue = count; break; case QuestKind.Chack: qestValue = count * 7; break; case QuestKind.Pekhe: qestValue = count * 5; break; case QuestKind.Zaye: qestValue = count * 20; break; case QuestKind.Arbade: qestValue = count * 30; break; case QuestKind.Null: qestValue = 0; break; 
              case QuestKind.Technique: qestValue = count * 7; break; 
              case QuestKind.KickAvoid: qestValue = count * 5; break; case QuestKind.PistolAvoid: qestValue = count * 3; break; case QuestKind.St_EndLine: qestValue = count * 3; break; case QuestKind.St_Nitro: qestValue = count; break; case QuestKind.St_NoDamage: qestValue = count * 7; break; case QuestKind.St_StopAtEnd: qestValue = count * 4; break; case QuestKind.St_TopSpeed: qestValue = count * 5; break;

              case QuestKind.Po_Evidence: qestValue = count; break; case QuestKind.Po_HiddenHouse: qestValue = count * 4; break; case QuestKind.Po_Key: qestValue = count * 3; break; 
              case QuestKind.FaceRecognize: qestValue = GetFaceRecognizationLevelDifficulty(currentLevel); break;

             } return qestValue; } float FilmPartDifToScale(int myMovie, int film) { return FilmPartDifficultyPlus(myMovie, film) / amarScaleFactor; } 
             /// <summary>
             /// Draws one ten-movie page of the difficulty chart, highlighting the entry whose
             /// movie is the current sequence. Five bars show each film part's quest plus pattern
             /// difficulty, one shows the movie total and one the routine difficulty, all divided
             /// by amarScaleFactor. FilmPartDifToScale divides an int by a float, so the heights
             /// stay fractional. The story list needs an entry for every movie on the page.
             /// </summary>
             public void ShowQuestFurmula() { if (!storyEditingMode) { return; } int plus = formulaPage * 10; for (int i = 0; i < amar.Count; i++) { float xScale = 1f; int movie = i + plus; 
               if (sequence == (plus + i)) { amar[i].RutineDifficultyImage.color = amarHighlight; } else { amar[i].RutineDifficultyImage.color = Color.white; } 
               for (int x = 0; x < 5; x++) { 
                amar[i].Film1QuestLine.transform.localScale = new Vector3(xScale, FilmPartDifToScale(movie, 0), 1); 
                amar[i].Film2QuestLine.transform.localScale = new Vector3(xScale, FilmPartDifToScale(movie, 1), 1); 
                amar[i].Film3QuestLine.transform.localScale = new Vector3(xScale, FilmPartDifToScale(movie, 2), 1); 
                amar[i].Film4QuestLine.transform.localScale = new Vector3(xScale, FilmPartDifToScale(movie, 3), 1); 
                amar[i].FilmSideQuest.transform.localScale = new Vector3(xScale, FilmPartDifToScale(movie, 4), 1); 
                amar[i].MovieDifficultyImage.transform.localScale = new Vector3(xScale, MovieDifficulty(movie) / amarScaleFactor, 1); 
                amar[i].RutineDifficultyImage.rectTransform.localScale = new Vector3(xScale, RutineDifficultyLevel(movie) / amarScaleFactor, 1); 
                amar[i].QuestSideQuest_Name.text = "" + Fa.faConvert(story[movie].filmName); 
                amar[i].MovieNumber.text = "" + (movie + 1); 
                float offset = 1.25f; 
                // Bars sit 10 units apart at x = -28.75, -18.75, -8.75, 1.25, 11.25 and 21.25, all
                // at y -147, while the routine bar stays at x 0.
                amar[i].Film1QuestLine.rectTransform.anchoredPosition = new Vector2(-30 + offset, -147); 
                amar[i].Film2QuestLine.rectTransform.anchoredPosition = new Vector2(-20 + offset, -147); 
                amar[i].Film3QuestLine.rectTransform.anchoredPosition = new Vector2(-10 + offset, -147); 
                amar[i].Film4QuestLine.rectTransform.anchoredPosition = new Vector2(offset, -147); 
                amar[i].FilmSideQuest.rectTransform.anchoredPosition = new Vector2(10 + offset, -147); 
                amar[i].MovieDifficultyImage.rectTransform.anchoredPosition = new Vector2(20 + offset, -147); amar[i].RutineDifficultyImage.rectTransform.anchoredPosition = new Vector2(0, -147); 
               } } } 
               /// <summary>
               /// Redraws the whole scene from page, plane and currentAnswer, refreshing the chart
               /// first and doing nothing outside editing mode. With fromEditor true it writes
               /// every text fully without typing and leaves the supporting actor's animator alone;
               /// with false it starts the typing loop for pages 0, 2 and 3.
               /// </summary>
               public void Show(bool fromEditor) {
                if (!storyEditingMode) { return; }
                ShowQuestFurmula(); 
                // Each group is visible only on fixed pages, so showing a new page also hides the
                // previous page's objects.
                foreach (GameObject item in page1_objects) { item.SetActive(page == 1); } 
                foreach (GameObject item in page3_0_objects) { item.SetActive(page == 0 || page == 3); } 
                foreach (GameObject item in page0_objects) { item.SetActive(page == 0); } 
                foreach (GameObject item in page1_2_objects) { item.SetActive(page == 1 || page == 2); } 
                foreach (GameObject item in completeAnswers_Objects) { item.SetActive(page == 2); } 
                foreach (GameObject item in reaction_Objects) { item.SetActive(page == 3); } 
                
                // Pages 0 and 3 belong to the supporting actor, so its images are lit and the
                // player's are dimmed to colorOff; the other pages swap this.
                if (page == 0 || page == 3) { 
                 foreach (var item in supportinActor_image) { item.color = Color.white; } 
                 foreach (var item in actor_image) { item.color = colorOff; } 
                } else { 
                 foreach (var item in supportinActor_image) { item.color = colorOff; } 
                 foreach (var item in actor_image) { item.color = Color.white; } 
                } 
                // The player's actor talks on pages 1, 2 and 4, the supporting actor on pages 0
                // and 3.
                actor_animator.SetBool("talk", (page == 1 || page == 2 || page == 4)); bool talk = (page == 0 || page == 3);
                if (!fromEditor) { 
                 // The animator is picked by ActorKind index, so supportingActorsAnimator must
                 // follow that enum's order.
                 Animator supportAnimator = supportingActorsAnimator[(int)story[sequence].plane[plane].supportActor]; 
                 supportAnimator.SetBool("talk", talk); 
                } 
                // Hidden on the answers page, so Answer is the only way forward there.
                NextButton.SetActive(page != 1); 
                // The balloon always gets the full question, while the main text is typed only on
                // page 0 outside the editor.
                questBalloonText.text = Fa.faConvert(story[sequence].plane[plane].mainQuestLine1) + "\n" + Fa.faConvert(story[sequence].plane[plane].mainQuestLine2) + "\n" + Fa.faConvert(story[sequence].plane[plane].mainQuestLine3); 
                if ((page == 0) && (!fromEditor)) { TypeMainQuest(); } 
                answer_1_Text.text = Fa.faConvert(story[sequence].plane[plane].answer[0].short_Answer); answer_2_Text.text = Fa.faConvert(story[sequence].plane[plane].answer[1].short_Answer); answer_3_Text.text = Fa.faConvert(story[sequence].plane[plane].answer[2].short_Answer); answer_4_Text.text = Fa.faConvert(story[sequence].plane[plane].answer[3].short_Answer);
                if ((page == 2) && (!fromEditor)) { TypeCompleteAnswer(); } if ((page == 3) && (!fromEditor)) { TypeReaction(); } 
                // The editor path converts the three joined lines in one faConvert call, while the
                // typing path converts each line separately.
                if (fromEditor) { mainQuestFirst_Text.text = questBalloonText.text; Reaction_Text.text = Fa.faConvert(story[sequence].plane[plane].answer[currentAnswer].react_1 + "\n" + story[sequence].plane[plane].answer[currentAnswer].react_2 + "\n" + story[sequence].plane[plane].answer[currentAnswer].react_3); completeAnswer_Text.text = Fa.faConvert(story[sequence].plane[plane].answer[currentAnswer].complete_Answers_1 + "\n" + story[sequence].plane[plane].answer[currentAnswer].complete_Answers_2 + "\n" + story[sequence].plane[plane].answer[currentAnswer].complete_Answers_3); }
                UpdateTexts(questBalloonText.transform, balloonTextPosition);
                UpdateTexts(answer_1_Text.transform, Vector2.zero);
                UpdateTexts(answer_2_Text.transform, Vector2.zero);
                UpdateTexts(answer_3_Text.transform, Vector2.zero);
                UpdateTexts(answer_4_Text.transform, Vector2.zero);
                UpdateTexts(completeAnswer_Text.transform, mainTextPosition);
                UpdateTexts(Reaction_Text.transform, mainTextPosition);
               }
               /// <summary>
               /// Nudges the transform up and back by one unit, then pins the anchored position to
               /// resetPose, so the text ends at the same place however it was moved before.
               /// </summary>
               void UpdateTexts(Transform obj, Vector2 resetPose) {
                obj.transform.Translate(Vector3.up);
                obj.transform.Translate(Vector3.down);
                obj.gameObject.GetComponent<RectTransform>().anchoredPosition = resetPose;
               }

               /// <summary>
               /// Copies film setups from every earlier movie with the same routine difficulty,
               /// checking indices under 100 in order, so the last match's setup is what remains. A
               /// movie with no match is left unchanged.
               /// </summary>
               public void AutoLevel(int myMovie) { 
                int level = RutineDifficultyLevel(myMovie); 
                for (int i = 0; i < 100; i++) { if ((i < myMovie) && (RutineDifficultyLevel(i) == level)) { CopyFromPreviousLevel(myMovie, i); } } 
               } 
               /// <summary>
               /// Tries up to 1000 random earlier movies and copies from the first with the same
               /// routine difficulty, ending the loop by setting i to times. For movie 0,
               /// Random.Range(0, 0) returns 0, which matches itself, and CopyFilmParts' myMovie
               /// &gt; 0 check turns the copy into nothing.
               /// </summary>
               public void AutoLevelRandom(int myMovie) { 
                    int DifficultyThatLookingFor = RutineDifficultyLevel(myMovie); 
                    for (int i = 0, times = 1000; i < times; i++) { 
                     int ranMovie = UnityEngine.Random.Range(0, myMovie); 
                     if (RutineDifficultyLevel(ranMovie) == DifficultyThatLookingFor) { CopyFromPreviousLevel(myMovie, ranMovie); i = times; } 
                    } 
            } 
            /// <summary>
            /// Copies quest kind, quest count and enemy pattern for films 0 to 4, then recomputes
            /// each film's game level kind from its new quest kind. CopyFilmParts does nothing for
            /// movie 0 and copies Pattern.count enemy entries, so both pattern arrays need that
            /// length.
            /// </summary>
            public void CopyFromPreviousLevel(int myMovie, int fromMovie) { for (int i = 0; i < 5; i++) { CopyFilmParts(myMovie, i, fromMovie); story[myMovie].films[i].gameLevelKind = ChangeGameLevelKind(story[myMovie].films[i].questKind); } } public void CopyFilmParts(int myMovie, int film, int fromMovie) { if (myMovie > 0) { story[myMovie].films[film].questKind = story[fromMovie].films[film].questKind; for (int i = 0; i < Pattern.count; i++) { story[myMovie].films[film].enemyPattern[i] = story[fromMovie].films[film].enemyPattern[i]; story[myMovie].films[film].quest_Count = story[fromMovie].films[film].quest_Count; } } } 
            /// <summary>
            /// Total movie difficulty: quest values plus enemy pattern values over the five films.
            /// </summary>
            public int MovieDifficulty(int myMovie) { return AllFilmsDifficulty(myMovie) + AllFilmsPatternDifficulty(myMovie); } public int AllFilmsDifficulty(int myMovie) { int filmsDifficulty = 0; for (int i = 0; i < 5; i++) { filmsDifficulty = filmsDifficulty + FilmPartDifficulty(myMovie, i); } return filmsDifficulty; } 
            /// <summary>
            /// FilmPartDifficultyPlus adds the quest and pattern values of one film part, which is
            /// what the chart bars show; CurrentLevel is one-based, like SequenceNumber.
            /// </summary>
            public int FilmPartDifficulty(int myMovie, int film) { return QuestValue(story[myMovie].films[film].questKind, story[myMovie].films[film].quest_Count, myMovie); } public int FilmPartDifficultyPlus(int myMovie, int film) { int filmPartDif = QuestValue(story[myMovie].films[film].questKind, story[myMovie].films[film].quest_Count, myMovie); int filmPatternDif = PatternValue(story[myMovie].films[film].enemyPattern); return filmPartDif + filmPatternDif; } public int AllFilmsPatternDifficulty(int myMovie) { int filmsPatternDifficulty = 0; for (int i = 0; i < 5; i++) { filmsPatternDifficulty = filmsPatternDifficulty + FilmPartPatternDifficulty(myMovie, i); } return filmsPatternDifficulty; } public int CurrentLevel() { return sequence + 1; } 
            /// <summary>
            /// Repeats a ten-movie curve and adds 5 per block of ten. For movie 23: block 2,
            /// position 23 - 20 + 1 = 4, curve value 10, result 10 + 20 + 2 * 5 = 40. Position 2 of
            /// each block adds nothing to the base.
            /// </summary>
            public int RutineDifficultyLevel(int myMovie) { int movieDifficulty = 0; int AllCases = myMovie / 10; int myModul = myMovie - AllCases * 10 + 1; switch (myModul) { case 1: movieDifficulty = 5; break; case 2: movieDifficulty = 0; break; case 3: movieDifficulty = 5; break; case 4: movieDifficulty = 10; break; case 5: movieDifficulty = 15; break; case 6: movieDifficulty = 20; break; case 7: movieDifficulty = 5; break; case 8: movieDifficulty = 20; break; case 9: movieDifficulty = 25; break; case 10: movieDifficulty = 30; break; } movieDifficulty = movieDifficulty + 20 + AllCases * 5; return movieDifficulty; } 
            public int FilmPartPatternDifficulty(int myMovie, int film) { return PatternValue(story[myMovie].films[film].enemyPattern); } 
            /// <summary>
            /// Writes the saved level that Start reads the next time the scene opens.
            /// </summary>
            public void SetFakeLevel(int level) { ObscuredPrefs.SetInt("level", level); } 
            /// <summary>
            /// Takes a one-based level and stores it zero-based in myLevel and sequence. It saves
            /// the film name and each film part's level kind, quest kind and count; enemy patterns
            /// are saved only from film 3.
            /// </summary>
            public void SetSelectedLevel(int level) { level--; myLevel = level; sequence = level; 
               ObscuredPrefs.SetString("currentFilmName", story[sequence].filmName); 
               Debug.Log(Fa.faConvert(story[sequence].filmName)); 
               for (int i = 0; i < 5; i++) { ObscuredPrefs.SetInt("gameLevelKind" + i, (int)story[sequence].films[i].gameLevelKind); for (int b = 0; b < Pattern.count; b++) { ObscuredPrefs.SetInt("questKind" + i, (int)story[sequence].films[i].questKind); ObscuredPrefs.SetInt("questCount" + i, story[sequence].films[i].quest_Count); if (i == 3) { ObscuredPrefs.SetInt("EnemyPattern_" + b, (int)story[sequence].films[3].enemyPattern[b]); } } } 
            } 
            /// <summary>
            /// Writes quest data for the film part stored in "currentFilmPart": its quest kind and
            /// count, film 4's kind as the side quest, the film name and its enemy pattern. It then
            /// sets "targetLevel" from the quest's game level kind and loads the "Loading" scene.
            /// </summary>
            public void LoadLevel() { Debug.Log("LoadLevel"); 
             ObscuredInt partThatLoaded = ObscuredPrefs.GetInt("currentFilmPart"); 
             ObscuredPrefs.SetInt("questKind" + partThatLoaded, (int)story[sequence].films[partThatLoaded].questKind); 
             ObscuredPrefs.SetInt("sideQuestKind" + partThatLoaded, (int)story[sequence].films[4].questKind); 
             ObscuredPrefs.SetInt("questCount" + partThatLoaded, story[sequence].films[partThatLoaded].quest_Count); 
             ObscuredPrefs.SetString("currentFilmName", story[sequence].filmName); 
             int currentFilmPart = ObscuredPrefs.GetInt("currentFilmPart"); 
             // Pattern.count entries are written, so each film's enemyPattern needs at least that
             // many.
             for (int i = 0; i < Pattern.count; i++) { ObscuredPrefs.SetInt("EnemyPattern_" + i, (int)story[sequence].films[currentFilmPart].enemyPattern[i]); } 
             ObscuredPrefs.SetInt("storyPlayed", 1); ObscuredPrefs.SetString("targetLevel", "Face"); 
             GameLevelKind gameKind = ChangeGameLevelKind(story[sequence].films[partThatLoaded].questKind); 
             // Fight maps to the key "Game" and Stunt to "CarStunt"; Null and any other unlisted
             // kind keep the "Face" set above.
             Debug.Log("glk" + gameKind); switch (gameKind) { case GameLevelKind.Face: ObscuredPrefs.SetString("targetLevel", "Face"); break; case GameLevelKind.Fight: ObscuredPrefs.SetString("targetLevel", "Game"); break; case GameLevelKind.Polici: ObscuredPrefs.SetString("targetLevel", "Polici"); break; case GameLevelKind.Stunt: ObscuredPrefs.SetString("targetLevel", "CarStunt"); break; } 
             waitingText.SetActive(true); 
             // Shows the waiting text again while the "Loading" scene loads.
             Application.LoadLevel("Loading"); 
            } 
            /// <summary>
            /// Appends one new Film to each of the first five stories only, so the list must hold
            /// at least five stories.
            /// </summary>
            public void AddOneFilmToStory() { for (int i = 0; i < 5; i++) { story[i].films.Add(new Film()); } } 
            /// <summary>
            /// SetAllFilms only prints. SetQuestCount forces a count of 1 for end line, stop at end
            /// and hidden house quests. ChangeGameLevelKind maps fighting kinds to Fight, St_ kinds
            /// to Stunt, Po_ kinds to Polici, face recognize to Face and Null to Null, with Fight
            /// as the default for anything else.
            /// </summary>
            public void SetAllFilms() { print("Set All Films is Off **********************************************"); } public void SetQuestCount(int myMovie, int film) { if ((story[myMovie].films[film].questKind == QuestKind.St_EndLine) || (story[myMovie].films[film].questKind == QuestKind.St_StopAtEnd) || (story[myMovie].films[film].questKind == QuestKind.Po_HiddenHouse)) { story[myMovie].films[film].quest_Count = 1; } } public GameLevelKind ChangeGameLevelKind(QuestKind questKind) { GameLevelKind myGameLevelKind = GameLevelKind.Fight; switch (questKind) { case QuestKind.Null: myGameLevelKind = GameLevelKind.Null; break; case QuestKind.Kill: myGameLevelKind = GameLevelKind.Fight; break; case QuestKind.Chack: myGameLevelKind = GameLevelKind.Fight; break; case QuestKind.Pekhe: myGameLevelKind = GameLevelKind.Fight; break; case QuestKind.Zaye: myGameLevelKind = GameLevelKind.Fight; break; case QuestKind.Arbade: myGameLevelKind = GameLevelKind.Fight; break; case QuestKind.Technique: myGameLevelKind = GameLevelKind.Fight; break; case QuestKind.KickAvoid: myGameLevelKind = GameLevelKind.Fight; break; case QuestKind.PistolAvoid: myGameLevelKind = GameLevelKind.Fight; break; case QuestKind.St_TopSpeed: myGameLevelKind = GameLevelKind.Stunt; break; case QuestKind.St_EndLine: myGameLevelKind = GameLevelKind.Stunt; break; case QuestKind.St_Nitro: myGameLevelKind = GameLevelKind.Stunt; break; case QuestKind.St_NoDamage: myGameLevelKind = GameLevelKind.Stunt; break; case QuestKind.Po_Key: myGameLevelKind = GameLevelKind.Polici; break; 
              case QuestKind.Po_Evidence: myGameLevelKind = GameLevelKind.Polici; break; case QuestKind.St_StopAtEnd:
               myGameLevelKind = GameLevelKind.Stunt; break;
              case QuestKind.Po_HiddenHouse:
               myGameLevelKind = GameLevelKind.Polici; break;

              case QuestKind.FaceRecognize:
               myGameLevelKind = GameLevelKind.Face; break;
             } return myGameLevelKind; } } 
