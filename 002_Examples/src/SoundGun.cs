/*
 * Static gun sounds. Awake copies the inspector clips into a static array, and Play maps fire,
 * reload and impact to slots 0, 1 and 2, with no play-mode check.
 */
using UnityEngine;

public class SoundGun : MonoBehaviour {

	public AudioSource[] clips ;
	private static AudioSource[] audios ;

	void Awake() {
		
		audios = new AudioSource[clips.Length] ;

		for ( int i = 0 ; i < clips.Length ; i ++ )
		{
			audios [ i ] = clips [ i ] ;
		}
	}

	public static void Play ( GunSoundsKinds kind ) {
		
		switch ( kind ) 
		{
			case GunSoundsKinds.Fire:
				audios[ 0 ].Play();	
				break ;
				
			case GunSoundsKinds.Reload:
				audios[ 1 ].Play();	
				break ;
				
			case GunSoundsKinds.Impact:
				audios[ 2 ].Play();	
				break ;
			
		} 
	}

}
