/*
 * Runs a face-matching mini game in which witness and suspect cards each show a face built from
 * four part kinds (hair, eye, nose, mouth), with four variants per part. Start reads the level
 * from saved prefs and switches on the parts the level data names. It sets the card counts, then
 * Setup reads the visible parts back, scores each witness against each suspect and sums those
 * scores per suspect to pick the correct and runner-up ids. NextPage and ShowPage walk through the
 * witness dialogue, and then section 1 shows the cards and starts the timer that Update turns into
 * coins. A card click ends the round one second later through Success or Failed, and quitting
 * before a success resets the current film part's stars in ObscuredPrefs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class FaceRecognazation : MonoBehaviour {

	//Sections
	//Witness and suspects
	public GameObject[] witness;
	public GameObject[] section;
	/// <summary>
	/// Two speaker markers: index 0 is shown while the actor speaks and index 1 while a witness
	/// answers, as set by switchWoodArrows.
	/// </summary>
	public GameObject[] woodArrows;
	/// <summary>
	/// Indexed by speaker kind: 0 is the actor's opening thought, 1 the actor's question and 2 the
	/// witness answer.
	/// </summary>
	public Text[] dialogues;
	[Space(5)]
	public GameObject actor;
	public GameObject arrow;
	public GameObject baloon;
	public GameObject hintIcon;
	public Animator fader;
	public GameObject ResultPage;
	public GameObject SuccessPage;
	public GameObject FailedPage;
	public Text resultCoins;
	/// <summary>
	/// Face slots: 0 is suspect id 0, 1..4 are the witness cards face1..face4, 5..7 are suspects
	/// wrong1..wrong3, and 8 is the face drawn inside the speech balloon.
	/// </summary>
	public List<Face> face = new List<Face>();
	/// <summary>
	/// Indexed by gameLevel, so every method that reads it assumes gameLevel is within 0..Count-1.
	/// </summary>
	public List<FaceLevel> level = new List<FaceLevel>();
	/// <summary>
	/// Rebuilt by GetQuestValue with one entry per shown suspect, each holding that suspect's
	/// summed witness score.
	/// </summary>
	public List<QuestValues> qValue = new List<QuestValues>();
	/// <summary>
	/// Dialogue step counter, advanced only by NextPage; ShowPage maps each value to a step.
	/// </summary>
	private int page = 0;
	/// <summary>
	/// FindFaces copies the references from these entries into face[0] up to face[faceparts.Length
	/// - 1].
	/// </summary>
	public FaceParts[] faceparts = new FaceParts[5];
	/// <summary>
	/// Runner-up and correct suspect ids (0..3), set by GetQuestValue and read by UseHelp and
	/// ClickOnCards.
	/// </summary>
	private ObscuredInt wrong = 1;
	private ObscuredInt correct = 1;
	//Level
	public AudioSource cinematicSound;
	public ObscuredInt gameLevel = 0;
	/// <summary>
	/// Indices into witness for the first to fourth questioned witness, kept distinct by ShowPage.
	/// </summary>
	private int[] randowWitness = new int[4];
	public Color offColor = new Color(0.2f, 0.2f, 0.2f);
	public Image clock;
	public Text coinText;
	public ObscuredInt totalSuspects = 2;
	public ObscuredInt totalWitnesses = 1;
	/// <summary>
	/// Seconds left, counting down from 100; Update derives coins and the clock fill from it.
	/// </summary>
	private ObscuredFloat gameTime = 100;
	public ObscuredInt coins = 0;

	//For Dialogues
	private int ranTought;
	private int ranSay;
	private int ranAnswer;
	/// <summary>
	/// The timer runs only while this is true: ShowSection(1) and Resume set it, and Pause and a
	/// card click clear it.
	/// </summary>
	private bool calculateTime;
	public Animator hintClickUp;
	public Text filmingLevelText;
	public bool OneTimeHighLigh;
	public void ShowClickUp() {
		hintClickUp.SetTrigger("show");
	}
	void Start() {
		
		coins = 0;
		clock.transform.parent.gameObject.SetActive(false);
		calculateTime = false;
		ranTought = Random.Range(0, 7);
		gameTime = 100;
		ranSay = Random.Range(0, 7);
		ranAnswer = Random.Range(0, 12);
		// The saved level is 1-based and gameLevel is 0-based, so a saved 1 selects level[0].
		gameLevel = (ObscuredPrefs.GetInt("filmingLevel") - 1);
		filmingLevelText.text = (gameLevel + 1) + System.Collections.Fa.faConvert("پرونده شماره ");
		cinematicSound.Play();
		ResultPage.SetActive(false);
		// The arrow appears one second later; NextPage restarts the same delay.
		Invoke("ShowArrow", 1);
		// The order matters: ShowCards sets the suspect and witness counts that Setup's scoring
		// reads, and Setup reads the parts that LoadAllFaces has just switched on.
		LoadAllFaces();
		ShowCards();
		Setup();
		ShowSection(0);
		ShowPage();
		// Runs after Setup has written the scores, so the numbers stay in the texts but are not
		// shown.
		HideExtrasForFinals();
	}
	/// <summary>
	/// For each part kind and each of the eight slots, switches on the variant index stored in the
	/// level data; PartRandom turns off the other variants.
	/// </summary>
	private void LoadAllFaces() {
		PartRandom(face[0].hair, level[gameLevel].quest.hair);
		PartRandom(face[1].hair, level[gameLevel].face1.hair);
		PartRandom(face[2].hair, level[gameLevel].face2.hair);
		PartRandom(face[3].hair, level[gameLevel].face3.hair);
		PartRandom(face[4].hair, level[gameLevel].face4.hair);
		PartRandom(face[5].hair, level[gameLevel].wrong1.hair);
		PartRandom(face[6].hair, level[gameLevel].wrong2.hair);
		PartRandom(face[7].hair, level[gameLevel].wrong3.hair);

		PartRandom(face[0].eye, level[gameLevel].quest.eye);
		PartRandom(face[1].eye, level[gameLevel].face1.eye);
		PartRandom(face[2].eye, level[gameLevel].face2.eye);
		PartRandom(face[3].eye, level[gameLevel].face3.eye);
		PartRandom(face[4].eye, level[gameLevel].face4.eye);
		PartRandom(face[5].eye, level[gameLevel].wrong1.eye);
		PartRandom(face[6].eye, level[gameLevel].wrong2.eye);
		PartRandom(face[7].eye, level[gameLevel].wrong3.eye);

		PartRandom(face[0].nose, level[gameLevel].quest.nose);
		PartRandom(face[1].nose, level[gameLevel].face1.nose);
		PartRandom(face[2].nose, level[gameLevel].face2.nose);
		PartRandom(face[3].nose, level[gameLevel].face3.nose);
		PartRandom(face[4].nose, level[gameLevel].face4.nose);
		PartRandom(face[5].nose, level[gameLevel].wrong1.nose);
		PartRandom(face[6].nose, level[gameLevel].wrong2.nose);
		PartRandom(face[7].nose, level[gameLevel].wrong3.nose);

		PartRandom(face[0].mouth, level[gameLevel].quest.mouth);
		PartRandom(face[1].mouth, level[gameLevel].face1.mouth);
		PartRandom(face[2].mouth, level[gameLevel].face2.mouth);
		PartRandom(face[3].mouth, level[gameLevel].face3.mouth);
		PartRandom(face[4].mouth, level[gameLevel].face4.mouth);
		PartRandom(face[5].mouth, level[gameLevel].wrong1.mouth);
		PartRandom(face[6].mouth, level[gameLevel].wrong2.mouth);
		PartRandom(face[7].mouth, level[gameLevel].wrong3.mouth);

	}
	/// <summary>
	/// Steps one level up or down, clamped to 0..level.Count-1, then rebuilds faces, cards and
	/// scores. For example, stepping down at level 0 simply reloads level 0.
	/// </summary>
	public void LoadLevel(bool plus) {
		if(plus) {

			gameLevel++;
		} else {

			gameLevel--;
		}
		if(gameLevel < 0) { 
			
			gameLevel = 0;
		}
		if(gameLevel > level.Count - 1) {
		 
			gameLevel = level.Count - 1;
		}
		LoadAllFaces();
		ShowCards();
		Setup();

	}
	public void AutoGameDesign() {
		ChangeFaces();
	}
	public void UseHelp() {
		// Runner-up ids 1..3 map to face slots 5..7 by adding 4, and id 0 is slot 0; that suspect
		// card is hidden.
		ObscuredInt slot = wrong > 0 ? wrong + 4 : 0;
		print(slot);
		face[slot].card.SetActive(false);
	}
	public void ClickOnCards(int id) {
		
		// A card picked while the result is pending is ignored. Stopping the timer first freezes
		// the coin count that Success saves one second later.
		if(IsInvoking("Success") || IsInvoking("Failed")) return;
		calculateTime = false;
		Sound.Play(SoundsKinds.Evidence);
		if(id == correct) Invoke("Success", 1);
		else Invoke("Failed", 1);
	}
	/// <summary>
	/// Saves the coin count frozen at the click and shows the result page in its success state.
	/// </summary>
	void Success() {
		MiniGameManager.SaveCoins(coins);

		resultCoins.text = string.Empty + coins;

		fader.SetTrigger("show");
		ResultPage.SetActive(true);
		SuccessPage.SetActive(true);
		FailedPage.SetActive(false);
		Sound.Play(SoundsKinds.WinMusic);
		hintIcon.SetActive(false);
	}
	/// <summary>
	/// Shows the same result page in its failed state; no coins are saved.
	/// </summary>
	void Failed() {

		fader.SetTrigger("show");
		ResultPage.SetActive(true);
		SuccessPage.SetActive(false);
		FailedPage.SetActive(true);
		Sound.Play(SoundsKinds.Failed);
		hintIcon.SetActive(false);
	}
	/// <summary>
	/// Hides the score text on every face card.
	/// </summary>
	private void HideExtrasForFinals() {
		for(int i = 0; i < face.Count; i++) {
			face[i].infoText.gameObject.SetActive(false);
		}
	}
	//Cards
	public void ShowCards() {
		// Both counts grow with the level and cap at 4. At gameLevel 0 there are 2 suspects and 1
		// witness; at 20 there are 2 and 2; at 29 there are 3 and 2; from 89 on there are 4 and 4.
		totalSuspects = 2 + (gameLevel+1)/30;
		totalWitnesses = 1 + (gameLevel+10)/30;
		if(totalSuspects > 4) totalSuspects = 4;
		if(totalWitnesses > 4) totalWitnesses = 4;
		for(int i = 0; i < 4; i++) {
			// Suspect i maps to slot 0 when i is 0 and to slot i + 4 (5..7) otherwise, matching
			// the ids used in qValue.
			int slot = i;
			if(slot > 0) slot = i + 4;
			face[slot].card.SetActive(i < totalSuspects);
			// A randomly drawn slot among 5..7 is moved to the front of its siblings, which
			// changes the layout order; the resulting sibling index then becomes the card's
			// animation wait value.
			if(slot == Random.Range(5, 8)) face[slot].card.GetComponent<RectTransform>().SetAsFirstSibling();
			float sibling = face[slot].card.GetComponent<RectTransform>().GetSiblingIndex();
			face[slot].face.transform.parent.gameObject.GetComponent<Animator>().SetFloat("wait", sibling);

		}

		// Witness v uses slot v + 1 and gets v as its animation wait value.
		for(int v = 0; v < 4; v++) {

			int witness = v + 1;
			face[witness].face.transform.parent.gameObject.GetComponent<Animator>().SetFloat("wait", v);
			face[witness].card.SetActive(v < totalWitnesses);
		}
	}
	//Sections
	public void ShowSection(int current) {
		section[0].SetActive(current == 0);
		section[1].SetActive(current == 1);
		if(current == 1) {
			ShowCards();
			calculateTime = true;
			clock.transform.parent.gameObject.SetActive(true);
		}
		fader.SetTrigger("show");
	}

	//Witnesses
	void ShowWitnesses(GameObject witnessToShow) {
		for(int i = 0; i < witness.Length; i++) {
			if(witnessToShow != null)
				if(witness[i] != witnessToShow)
					witness[i].SetActive(false);
		}
		if(witnessToShow != null && !witnessToShow.activeSelf)
			witnessToShow.SetActive(true);
	}

	/// <summary>
	/// Stops the countdown; Resume restarts it without resetting gameTime.
	/// </summary>
	public void Pause() {
		calculateTime = false;
		print(calculateTime);
	}
	public void Resume() {
		calculateTime = true;
	}
	/// <summary>
	/// While timing, coins are a tenth of the remaining seconds, rounded down. With 57.3 seconds
	/// left this gives 5 coins and a clock fill of 0.573; once time reaches zero, both stay at 0.
	/// </summary>
	private void Update() {
		if(calculateTime) {
			gameTime -= Time.deltaTime * 1;
			if(gameTime < 0) gameTime = 0;
			coins = Mathf.FloorToInt(gameTime / 10);
			clock.fillAmount = gameTime / 100;
			coinText.text = coins + string.Empty;
		}
	}

	//Dialogue
	private void HideAll() {
		actor.SetActive(false);
		arrow.SetActive(false);
		baloon.SetActive(false);
		for(int i = 0; i < dialogues.Length; i++)
			dialogues[i].gameObject.SetActive(false);
	}
	//Initial Setups

	public void Setup() {
		SetInfos(face[0], level[gameLevel].quest);
		SetInfos(face[1], level[gameLevel].face1);
		SetInfos(face[2], level[gameLevel].face2);
		SetInfos(face[3], level[gameLevel].face3);
		SetInfos(face[4], level[gameLevel].face4);
		SetInfos(face[5], level[gameLevel].wrong1);
		SetInfos(face[6], level[gameLevel].wrong2);
		SetInfos(face[7], level[gameLevel].wrong3);

		GetInfos(face[1], level[gameLevel].face1);
		GetInfos(face[2], level[gameLevel].face2);
		GetInfos(face[3], level[gameLevel].face3);
		GetInfos(face[4], level[gameLevel].face4);

		GetQuestValue();
	}
	/// <summary>
	/// Sums the match counts of the shown witnesses once per suspect, keeps only the shown
	/// suspects, and picks the correct and runner-up ids from the sorted list.
	/// </summary>
	void GetQuestValue() {
		qValue.Clear();

		qValue.Add(new QuestValues("Quest", 0, 0));//0
		qValue.Add(new QuestValues("Wrong1", 0, 1));//5
		qValue.Add(new QuestValues("Wrong2", 0, 2));//6
		qValue.Add(new QuestValues("Wrong3", 0, 3));//7

		// Sums, over the shown witnesses only, how many parts each one shares with suspect id 0;
		// face1 always counts. For example, two witnesses matching 3 and 2 parts give 5.
		int p1 = level[gameLevel].face1.Value1;
		int p2 = 0;
		if(totalWitnesses > 1) p2 = level[gameLevel].face2.Value1;
		int p3 = 0;
		if(totalWitnesses > 2) p3 = level[gameLevel].face3.Value1;
		int p4 = 0;
		if(totalWitnesses > 3) p4 = level[gameLevel].face4.Value1;

		int sum = p1 + p2 + p3 + p4;
		// The sum overwrites this suspect's Value1, which NotShuffled compares.
		level[gameLevel].quest.Value1 = sum;
		qValue[0].value = sum;
		face[0].infoText.text = "" + sum;
		// Computes the same kind of sum for wrong1 from each witness's Value2; wrong2 and wrong3
		// below use Value3 and Value4.
		p1 = level[gameLevel].face1.Value2;
		p2 = 0;
		if(totalWitnesses > 1) p2 = level[gameLevel].face2.Value2;
		p3 = 0;
		if(totalWitnesses > 2) p3 = level[gameLevel].face3.Value2;
		p4 = 0;
		if(totalWitnesses > 3) p4 = level[gameLevel].face4.Value2;

		sum = p1 + p2 + p3 + p4;
		level[gameLevel].wrong1.Value1 = sum;
		qValue[1].value = sum;
		face[5].infoText.text = "" + sum;

		p1 = level[gameLevel].face1.Value3;
		p2 = 0;
		if(totalWitnesses > 1) p2 = level[gameLevel].face2.Value3;
		p3 = 0;
		if(totalWitnesses > 2) p3 = level[gameLevel].face3.Value3;
		p4 = 0;
		if(totalWitnesses > 3) p4 = level[gameLevel].face4.Value3;

		sum = p1 + p2 + p3 + p4;
		level[gameLevel].wrong2.Value1 = sum;
		qValue[2].value = sum;
		face[6].infoText.text = "" + sum;

		p1 = level[gameLevel].face1.Value4;
		p2 = 0;
		if(totalWitnesses > 1) p2 = level[gameLevel].face2.Value4;
		p3 = 0;
		if(totalWitnesses > 2) p3 = level[gameLevel].face3.Value4;
		p4 = 0;
		if(totalWitnesses > 3) p4 = level[gameLevel].face4.Value4;

		sum = p1 + p2 + p3 + p4;
		level[gameLevel].wrong3.Value1 = sum;
		qValue[3].value = sum;
		face[7].infoText.text = "" + sum;

		// Entries for suspects that are not shown are removed from the end, so the earlier indices
		// stay valid: 2 suspects keep ids 0 and 1, and 3 keep ids 0..2.
		if( totalSuspects == 2){
			qValue.RemoveAt(3);
			qValue.RemoveAt(2);
		}

		 if( totalSuspects == 3){
			qValue.RemoveAt(3);
		}

		
		// The order comes from QuestValues' own comparison. The last entry becomes the correct id
		// and the one before it the runner-up, which requires at least two entries.
		qValue.Sort();
		correct = qValue[qValue.Count - 1].id;
		wrong = qValue[qValue.Count - 2].id;
	}
	/// <summary>
	/// For each part kind, records the index of an active variant. If several are active the
	/// highest index wins, and if none is active the stored value is kept.
	/// </summary>
	void SetInfos(Face myFace, FacePuzzel myFacePuzzel) {
		for(int i = 0; i < 4; i++) {
			if(myFace.hair[i].activeSelf)
				myFacePuzzel.hair = i;
			if(myFace.eye[i].activeSelf)
				myFacePuzzel.eye = i;
			if(myFace.mouth[i].activeSelf)
				myFacePuzzel.mouth = i;
			if(myFace.nose[i].activeSelf)
				myFacePuzzel.nose = i;
		}
	}

	/// <summary>
	/// Counts how many of the four parts this witness shares with each suspect (Value1 for id 0,
	/// Value2..Value4 for wrong1..wrong3). It writes them as "a - b - c", listing only as many
	/// numbers as totalSuspects.
	/// </summary>
	void GetInfos(Face myFace, FacePuzzel myFacePuzzel) {
		myFacePuzzel.Value1 = 0;
		if(myFacePuzzel.hair == level[gameLevel].quest.hair) myFacePuzzel.Value1 += 1;
		if(myFacePuzzel.eye == level[gameLevel].quest.eye) myFacePuzzel.Value1 += 1;
		if(myFacePuzzel.nose == level[gameLevel].quest.nose) myFacePuzzel.Value1 += 1;
		if(myFacePuzzel.mouth == level[gameLevel].quest.mouth) myFacePuzzel.Value1 += 1;
		myFace.infoText.text = string.Empty + myFacePuzzel.Value1;
		myFacePuzzel.Value2 = 0;
		if(myFacePuzzel.hair == level[gameLevel].wrong1.hair) myFacePuzzel.Value2 += 1;
		if(myFacePuzzel.eye == level[gameLevel].wrong1.eye) myFacePuzzel.Value2 += 1;
		if(myFacePuzzel.nose == level[gameLevel].wrong1.nose) myFacePuzzel.Value2 += 1;
		if(myFacePuzzel.mouth == level[gameLevel].wrong1.mouth) myFacePuzzel.Value2 += 1;
		if(totalSuspects > 1) myFace.infoText.text += " - " + myFacePuzzel.Value2;
		myFacePuzzel.Value3 = 0;
		if(myFacePuzzel.hair == level[gameLevel].wrong2.hair) myFacePuzzel.Value3 += 1;
		if(myFacePuzzel.eye == level[gameLevel].wrong2.eye) myFacePuzzel.Value3 += 1;
		if(myFacePuzzel.nose == level[gameLevel].wrong2.nose) myFacePuzzel.Value3 += 1;
		if(myFacePuzzel.mouth == level[gameLevel].wrong2.mouth) myFacePuzzel.Value3 += 1;
			if(totalSuspects > 2) myFace.infoText.text +=  " - " + myFacePuzzel.Value3;
		myFacePuzzel.Value4 = 0;
		if(myFacePuzzel.hair == level[gameLevel].wrong3.hair) myFacePuzzel.Value4 += 1;
		if(myFacePuzzel.eye == level[gameLevel].wrong3.eye) myFacePuzzel.Value4 += 1;
		if(myFacePuzzel.nose == level[gameLevel].wrong3.nose) myFacePuzzel.Value4 += 1;
		if(myFacePuzzel.mouth == level[gameLevel].wrong3.mouth) myFacePuzzel.Value4 += 1;
			if(totalSuspects > 3) myFace.infoText.text +=  " - " + myFacePuzzel.Value4;
	}

	//Page
	public void NextPage() {
		ShowBaloonFace(page);
		page++;
		arrow.SetActive(false);
		CancelInvoke("ShowArrow");
		Invoke("ShowArrow", 1);
		ShowPage();
	}
	/// <summary>
	/// Copies the face, info text and part references from each FaceParts entry into the matching
	/// face slot; each card is the parent object of its FaceParts entry.
	/// </summary>
	public void FindFaces() {
		for(int i = 0; i < faceparts.Length; i++) {

			face[i].face = faceparts[i].face.face;
			face[i].card = faceparts[i].transform.parent.gameObject;
			face[i].infoText = faceparts[i].face.infoText;

			for(int j = 0; j < 4; j++) {

				face[i].eye[j] = faceparts[i].face.eye[j];
				face[i].hair[j] = faceparts[i].face.hair[j];
				face[i].mouth[j] = faceparts[i].face.mouth[j];
				face[i].nose[j] = faceparts[i].face.nose[j];
			}
		}
	}
	void ShowArrow() {
		arrow.SetActive(true);
	}
	/// <summary>
	/// Advances one part of a face to its next variant, wrapping from 3 to 0, and shows only that
	/// variant. qPart 0 is eye, 1 hair, 2 mouth and 3 nose.
	/// </summary>
	public void ChangeQuest(int qPart, Face myFace, FacePuzzel myFacePuzzel) {
		switch(qPart) {
			case 0:
				myFacePuzzel.eye++;
				if(myFacePuzzel.eye > 3) myFacePuzzel.eye = 0;
				foreach(GameObject obj in myFace.eye)
					obj.SetActive(false);
				myFace.eye[myFacePuzzel.eye].SetActive(true);
				break;
			case 1:
				myFacePuzzel.hair++;
				if(myFacePuzzel.hair > 3) myFacePuzzel.hair = 0;
				foreach(GameObject obj in myFace.hair)
					obj.SetActive(false);
				myFace.hair[myFacePuzzel.hair].SetActive(true);
				break;
			case 2:
				myFacePuzzel.mouth++;
				if(myFacePuzzel.mouth > 3) myFacePuzzel.mouth = 0;
				foreach(GameObject obj in myFace.mouth)
					obj.SetActive(false);
				myFace.mouth[myFacePuzzel.mouth].SetActive(true);
				break;
			case 3:
				myFacePuzzel.nose++;
				if(myFacePuzzel.nose > 3) myFacePuzzel.nose = 0;
				foreach(GameObject obj in myFace.nose)
					obj.SetActive(false);
				myFace.nose[myFacePuzzel.nose].SetActive(true);
				break;
		}
	}
	/// <summary>
	/// Re-rolls all eight faces and rescores them up to 50 times, stopping as soon as the four
	/// suspect sums all differ; if all 50 tries fail, the last roll stays.
	/// </summary>
	public void ChangeFaces() {
		int wait = 50;
		while(wait > 0) {
			RandomFace(0);
			RandomFace(1);
			RandomFace(2);
			RandomFace(3);
			RandomFace(4);
			RandomFace(5);
			RandomFace(6);
			RandomFace(7);
			// Setup writes the new sums that NotShuffled reads.
			Setup();
			wait--;
			if(!NotShuffled()) {
				wait = -1;

			}
		}
	}
	/// <summary>
	/// True while any two of the four suspect sums are equal, including suspects that are not shown
	/// at this level.
	/// </summary>
	public bool NotShuffled() {
		return level[gameLevel].quest.Value1 == level[gameLevel].wrong1.Value1 ||
			level[gameLevel].quest.Value1 == level[gameLevel].wrong2.Value1 ||
			level[gameLevel].quest.Value1 == level[gameLevel].wrong3.Value1 ||

			level[gameLevel].wrong1.Value1 == level[gameLevel].wrong2.Value1 ||
			level[gameLevel].wrong1.Value1 == level[gameLevel].wrong3.Value1 ||
			level[gameLevel].wrong2.Value1 == level[gameLevel].wrong3.Value1;
	}
	private void RandomFace(int myface) {
		PartRandom(face[myface].hair, Random.Range(0, 4));
		PartRandom(face[myface].eye, Random.Range(0, 4));
		PartRandom(face[myface].nose, Random.Range(0, 4));
		PartRandom(face[myface].mouth, Random.Range(0, 4));
	}
	/// <summary>
	/// Shows only the variant at index rand; a rand outside the array hides every variant.
	/// </summary>
	private void PartRandom(GameObject[] part, int rand) {
		for(int i = 0; i < part.Length; i++) {
			part[i].SetActive(rand == i);
		}
	}

	/// <summary>
	/// Clears slot 8 and, for pages 1, 3, 5 and 7, shows the parts of witness face1..face4
	/// respectively; any other page value leaves the balloon face blank.
	/// </summary>
	void ShowBaloonFace(int witness) {

		int balloon = 8;

		for(int i = 0; i < 4; i++) {
			face[balloon].eye[i].SetActive(false);
			face[balloon].hair[i].SetActive(false);
			face[balloon].nose[i].SetActive(false);
		}
		foreach(GameObject obj in face[balloon].mouth)
			obj.SetActive(false);

		switch(witness) {
			case 1:
				face[balloon].eye[level[gameLevel].face1.eye].SetActive(true);
				face[balloon].hair[level[gameLevel].face1.hair].SetActive(true);
				face[balloon].mouth[level[gameLevel].face1.mouth].SetActive(true);
				face[balloon].nose[level[gameLevel].face1.nose].SetActive(true);
				break;
			case 3:
				face[balloon].eye[level[gameLevel].face2.eye].SetActive(true);
				face[balloon].hair[level[gameLevel].face2.hair].SetActive(true);
				face[balloon].mouth[level[gameLevel].face2.mouth].SetActive(true);
				face[balloon].nose[level[gameLevel].face2.nose].SetActive(true);
				break;
			case 5:
				face[balloon].eye[level[gameLevel].face3.eye].SetActive(true);
				face[balloon].hair[level[gameLevel].face3.hair].SetActive(true);
				face[balloon].mouth[level[gameLevel].face3.mouth].SetActive(true);
				face[balloon].nose[level[gameLevel].face3.nose].SetActive(true);
				break;
			case 7:
				face[balloon].eye[level[gameLevel].face4.eye].SetActive(true);
				face[balloon].hair[level[gameLevel].face4.hair].SetActive(true);
				face[balloon].mouth[level[gameLevel].face4.mouth].SetActive(true);
				face[balloon].nose[level[gameLevel].face4.nose].SetActive(true);
				break;
		}
	}
	/// <summary>
	/// Page 0 is the actor's thought. Odd pages question a new witness, and even pages from 2 on
	/// show that witness's answer with the balloon. A step beyond the available witnesses jumps to
	/// section 1, and page 9 always does.
	/// </summary>
	void ShowPage() {
		HideAll();
		Sound.Play(SoundsKinds.Click);
		switch(page) {
			case 0:
				actor.SetActive(true);
				switchWoodArrows(1);
				dialogues[0].text = RandomDialogue(0);
				dialogues[0].gameObject.SetActive(true);
				ShowWitnesses(null);
				break;
			case 1:
				actor.SetActive(true);
				switchWoodArrows(1);
				dialogues[1].text = RandomDialogue(1);
				dialogues[1].gameObject.SetActive(true);
				// The questioned witness is dimmed here and turned back to white on its answer
				// page.
				randowWitness[0] = Random.Range(0, witness.Length);
				witness[randowWitness[0]].GetComponent<Image>().color = offColor;
				ShowWitnesses(witness[randowWitness[0]]);
				break;
			case 2:
				switchWoodArrows(2);
				dialogues[2].text = RandomDialogue(2);
				dialogues[2].gameObject.SetActive(true);
				witness[randowWitness[0]].GetComponent<Image>().color = Color.white;
				ShowWitnesses(witness[randowWitness[0]]);
				baloon.SetActive(true);
				break;
			case 3:
				if(totalWitnesses > 1) {
					actor.SetActive(true);
					switchWoodArrows(1);
					dialogues[1].text = RandomDialogue(1);
					dialogues[1].gameObject.SetActive(true);
					// Starts from an index already in use so the loop draws at least once, and
					// keeps drawing until the pick differs from every earlier pick.
					randowWitness[1] = randowWitness[0];
					while(randowWitness[0] == randowWitness[1]) {
						randowWitness[1] = Random.Range(0, witness.Length);
					}
					witness[randowWitness[1]].GetComponent<Image>().color = offColor;
					ShowWitnesses(witness[randowWitness[1]]);
				} else ShowSection(1);
				break;
			case 4:
				if(totalWitnesses > 1) {
					switchWoodArrows(2);
					dialogues[2].text = RandomDialogue(2);
					dialogues[2].gameObject.SetActive(true);
					witness[randowWitness[1]].GetComponent<Image>().color = Color.white;
					ShowWitnesses(witness[randowWitness[1]]);
					baloon.SetActive(true);
				} else ShowSection(1);
				break;
			case 5:
				if(totalWitnesses > 2) {
					actor.SetActive(true);
					switchWoodArrows(1);
					dialogues[1].text = RandomDialogue(1);
					dialogues[1].gameObject.SetActive(true);
					randowWitness[2] = randowWitness[0];
					while(randowWitness[0] == randowWitness[2] || (randowWitness[1] == randowWitness[2])) {
						randowWitness[2] = Random.Range(0, witness.Length);
					}
					witness[randowWitness[2]].GetComponent<Image>().color = offColor;
					ShowWitnesses(witness[randowWitness[2]]);
				} else ShowSection(1);

				break;
			case 6:
				if(totalWitnesses > 2) {
					dialogues[2].gameObject.SetActive(true);
					switchWoodArrows(2);
					dialogues[2].text = RandomDialogue(2);
					witness[randowWitness[2]].GetComponent<Image>().color = Color.white;
					ShowWitnesses(witness[randowWitness[2]]);
					baloon.SetActive(true);
				} else ShowSection(1);
				break;
			case 7:
				if(totalWitnesses > 3) {
					actor.SetActive(true);
					switchWoodArrows(1);
					dialogues[1].text = RandomDialogue(1);
					dialogues[1].gameObject.SetActive(true);
					randowWitness[3] = randowWitness[0];
					while(randowWitness[0] == randowWitness[3] || (randowWitness[1] == randowWitness[3] || randowWitness[2] == randowWitness[3])) {
						randowWitness[3] = Random.Range(0, witness.Length);
					}
					witness[randowWitness[3]].GetComponent<Image>().color = offColor;
					ShowWitnesses(witness[randowWitness[3]]);
				} else ShowSection(1);
				break;
			case 8:
				if(totalWitnesses > 3) {
					switchWoodArrows(2);
					dialogues[2].text = RandomDialogue(2);
					dialogues[2].gameObject.SetActive(true);
					witness[randowWitness[3]].GetComponent<Image>().color = Color.white;
					ShowWitnesses(witness[randowWitness[3]]);
					baloon.SetActive(true);
				} else ShowSection(1);
				break;
			case 9:
				ShowSection(1);
				break;

		}
	}
	void switchWoodArrows(int currentSpeaker){


		if(currentSpeaker == 1) {
		woodArrows[0].SetActive(true);
		woodArrows[1].SetActive(false);
		} else {
			woodArrows[0].SetActive(false);
		woodArrows[1].SetActive(true);
		}
	}
	/// <summary>
	/// Returns a line for speaker kind who. The thought stays fixed for the round, while question
	/// and answer lines cycle through 7 and 12 choices from a random start, so consecutive lines
	/// differ; any other who gives an empty string.
	/// </summary>
	string RandomDialogue(int who) {
		string dialog = string.Empty;
		switch(who) {
			case 0:
				switch(ranTought) {
					case 0:
						dialog = System.Collections.Fa.faConvert("حرف های شاهد ها میتونه سر نخ حل ماجرا باشه");
						break;
					case 1:
						dialog = System.Collections.Fa.faConvert("تو چششون نگاه کنم، جرات نمیکنن دروغ بگن");
						break;
					case 2:
						dialog = System.Collections.Fa.faConvert("باید خوب به حرفهاشون گوش بدم");
						break;
					case 3:
						dialog = System.Collections.Fa.faConvert("اونهایی که مجرم رو دیدن بفرستین تو");
						break;
					case 4:
						dialog = System.Collections.Fa.faConvert("یه قلم و کاغذ براشون بیارین");
						break;
					case 5:
						dialog = System.Collections.Fa.faConvert("نمیتونن منو بپیچونن");
						break;
					case 6:
						dialog = System.Collections.Fa.faConvert("باید حرفهاشونو با هم مقایسه کنم");
						break;
				}
				break;
			case 1:
				switch(ranSay) {
					case 0:
						dialog = System.Collections.Fa.faConvert("خوب فکر کن بعد جواب بده");
						break;
					case 1:
						dialog = System.Collections.Fa.faConvert("اگه دیدیش باید بگی چه شکلی بود");
						break;
					case 2:
						dialog = System.Collections.Fa.faConvert("این کاغذ این قلم هر چی میدونی رو بنویس");
						break;
					case 3:
						dialog = System.Collections.Fa.faConvert("بگو مجرم چه شکلی بود");
						break;
					case 4:
						dialog = System.Collections.Fa.faConvert("یادت باشه اینجا باید راستشو بگی");
						break;
					case 5:
						dialog = System.Collections.Fa.faConvert("حاشیه نرو! باید لوش بدی!");
						break;
					case 6:
						dialog = System.Collections.Fa.faConvert("یا راستشو می گی یا پای خودت هم گیره");
						break;
				}
				ranSay++;
				if(ranSay >= 7)
					ranSay = 0;
				break;
			case 2:
				switch(ranAnswer) {
					case 0:
						dialog = System.Collections.Fa.faConvert("خدا شاهده همینو یادمه");
						break;
					case 1:
						dialog = System.Collections.Fa.faConvert("باشه اما من نقاشیم خوب نیست");
						break;
					case 2:
						dialog = System.Collections.Fa.faConvert("آره خوب یادمه قیافه شو");
						break;
					case 3:
						dialog = System.Collections.Fa.faConvert("من درست ندیدمش");
						break;
					case 4:
						dialog = System.Collections.Fa.faConvert("میگم اما برام گرون تموم میشه!");
						break;
					case 5:
						dialog = System.Collections.Fa.faConvert("هر چی میدونستم کشیدم");
						break;
					case 6:
						dialog = System.Collections.Fa.faConvert("نکنه اشتباه گرفته باشم");
						break;
					case 7:
						dialog = System.Collections.Fa.faConvert("تقریبا همینه که می بینی");
						break;
					case 8:
						dialog = System.Collections.Fa.faConvert("فقط یه قلم و کاغذ بدین");
						break;
					case 9:
						dialog = System.Collections.Fa.faConvert("بعدش می تونم برم؟");
						break;
					case 10:
						dialog = System.Collections.Fa.faConvert("هرچی می کشم باز فرق داره");
						break;
					case 11:
						dialog = System.Collections.Fa.faConvert("من دستم می لرزه از ترس!");
						break;
				}
				ranAnswer++;
				if(ranAnswer >= 12)
					ranAnswer = 0;
				break;

		}
		return dialog;
	}

	/// <summary>
	/// Quitting without a shown success counts as abandoning the case; the prefs are saved either
	/// way.
	/// </summary>
	private void OnApplicationQuit() {
		// A case already solved is not burned.
		if(!(ResultPage.activeSelf && SuccessPage.activeSelf)) BurnCurrentFilm();
		ObscuredPrefs.Save();
	}

	/// <summary>
	/// Outside the editor, marks the film as burned, zeroes the stars saved for the current film
	/// part and moves the part counter forward by one. For example, part 3 clears filmPartStars3
	/// and sets the part to 4.
	/// </summary>
	private void BurnCurrentFilm() {
		if(Application.isEditor)
			return;

		ObscuredPrefs.SetInt("FilmBurned", 1);

		ObscuredInt currentPart = ObscuredPrefs.GetInt("currentFilmPart");

		string starKey = "filmPartStars" + currentPart;
		ObscuredPrefs.SetInt(starKey, 0);

		ObscuredPrefs.SetInt("currentFilmPart", currentPart + 1);
	}
}
