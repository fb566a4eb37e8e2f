/*
 * Keeps a character a set height above the ground found by a downward raycast. KeepMeOnTheGround
 * scales its easing by Time.deltaTime, so it suits per-frame calls; it runs Test, eases this
 * object toward the target and places the character below it. A target over 5 units below counts
 * as a jump down, with messages and sounds at start and end.
 */
using UnityEngine;

public class GroundTest : MonoBehaviour {
	
	
	public Transform character;
	public GameManager gameManager;
	public LayerMask groundLayer;
	public int speed = 10;
	public float height = 4f;// distance between play and floor
	public float characterHeightReverse = 1.2f;
	
	public int heightSmooth = 4;
	
	public float rayLenght = 0.5f; 
	
	public float rayRange = 1f;
	
	private Ray ray;
	private bool jumpDown;
	
	
	/// <summary>
	/// Returns true on any groundLayer hit within rayRange, but sets hitPoint only when the hit is
	/// tagged Ground; otherwise it stays zero.
	/// </summary>
	private bool Test (out Vector3 hitPoint)
    {
		// start searching for the floor
        hitPoint = Vector3.zero;
        
        ray = new Ray(transform.position, -transform.up*rayLenght);

        RaycastHit hitInfo;

        if (Physics.Raycast(ray, out hitInfo, rayRange, groundLayer))
        {
		
			if(hitInfo.transform.tag =="Ground"){
            	hitPoint = hitInfo.point; //point of floor
			}
			
            return true;
        }
		
        return false;
    }
    
    void OnDrawGizmosSelected()
    {
    	
		Debug.DrawRay(ray.origin, ray.direction, Color.red, rayLenght);	
    }//void OnDrawGizmosSelected()
  
    public void KeepMeOnTheGround()
    {
    	
    	Vector3 hitPoint;
    	
        // Result ignored: on a miss hitPoint is zero, so the target is height above y 0.
        Test(out hitPoint);

		Vector3 characterPos = new Vector3(character.position.x,hitPoint.y + height,character.position.z);
		
		float down = transform.position.y - characterPos.y;
		// Example: at y 10 with a target of 4, down is 6, so the target becomes a seventh of a
		// unit lower instead.
		if(down > 5){
			characterPos = transform.position + Vector3.down/7 ;
			if(!jumpDown){
				jumpDown = true;
				
				Sound.Play(SoundsKinds.Hero_02);
				character.SendMessage ("JumpDown", SendMessageOptions.DontRequireReceiver);
			}
			
		}else if(jumpDown){
			
			character.SendMessage ("AfterJumpDown", SendMessageOptions.DontRequireReceiver);
			jumpDown = false;
			Sound.Play(SoundsKinds.Block);
		}
      	transform.position = Vector3.Lerp(transform.position, characterPos , Time.deltaTime * heightSmooth);
    	
    	// The character sits characterHeightReverse below this object.
    	character.position = new Vector3(character.position.x,transform.position.y - characterHeightReverse, character.position.z);
    }
}
