/*
 * Plays game sound effects through static calls. Awake copies the inspector's AudioSource array
 * into a static array, so Play works anywhere without a reference, but only after an instance has
 * woken; a later instance replaces the array. Play maps each kind to a fixed slot, so the clips
 * must be ordered to match and at least 32 must be assigned.
 */
using UnityEngine;

public class Sound : MonoBehaviour {

	public AudioSource[] clips;
	private static AudioSource[] audios;


	void Awake() {
		
		audios = new AudioSource[clips.Length];
		for (int i=0; i < clips.Length; i++)
		{
			audios[i] = clips[i];
		}
	}

	public static void Play(SoundsKinds kind) 
	{
		// Outside play mode, such as in the editor, calls do nothing.
		if(!Application.isPlaying)
			return;
		switch (kind)
		{
			case SoundsKinds.EnemyDie:
				audios[0].Play();	
				break;
				
			case SoundsKinds.Block:
				audios[1].Play();
				break;
				
			case SoundsKinds.Beat:
				// The hit sound gets a random pitch between 0.9 and 1.1 on each play, so repeats
				// vary.
				audios[2].pitch = Random.Range(0.9f, 1.1f);
				audios[2].Play();	

				break;
				
			case SoundsKinds.Reborn:
				audios[3].Play();	
				break;
				
			case SoundsKinds.Click:
				audios[4].Play();	
				break;
				
			case SoundsKinds.Counter:
				audios[5].Play();	
				break;
				
			case SoundsKinds.Hero_01:
				audios[6].Play();	
				break;
				
			case SoundsKinds.Hero_02:
				audios[7].Play();	
				break;
				
			case SoundsKinds.Hero_03:
				audios[8].Play();	
				break;

			case SoundsKinds.Enemy:
				// The int overload excludes 16, so one of slots 9 to 15 plays at random.
				int ind = Random.Range(9,16);
				audios[ind].Play();	
				break;

			case SoundsKinds.Slap:
				audios[16].Play();	
				break;
			// Slots here are not in enum order: gold is 17, Clapper 18, Action 19 and Cut 20.
			case SoundsKinds.Action:
				audios[19].Play();	
				break;
			case SoundsKinds.Cut:
				audios[20].Play();	
				break;			
			case SoundsKinds.gold:
				audios[17].Play();	
				break;			
			case SoundsKinds.Clapper:
				audios[18].Play();	
				break;
			case SoundsKinds.WinMusic:
				audios[21].Play();	
				break;
			case SoundsKinds.wrapped:
				audios[22].Play();	
				break;			
			case SoundsKinds.Zaye:
				audios[23].Play();	
				break;			
			case SoundsKinds.Arbade:
				audios[24].Play();	
				break;			
			case SoundsKinds.Pekhe:
				audios[25].Play();	
				break;			
			case SoundsKinds.Scream:
				audios[26].Play();	
				break;			
			case SoundsKinds.Evidence:
				audios[27].Play();	
				break;			
			case SoundsKinds.Stairs:
				audios[28].Play();	
				break;			
			case SoundsKinds.SlideDown:
				audios[29].Play();	
				break;			
			case SoundsKinds.Grenade:
				audios[30].Play();	
				break;			
			case SoundsKinds.Failed:
				audios[31].Play();	
				break;		

		}
			
	}
}
