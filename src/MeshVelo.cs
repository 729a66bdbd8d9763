/*
 * Turns a speedometer needle on a HUD element at the left of the screen, updating every third
 * frame while the second camera is off and the plane is still flying.
 */
using UnityEngine;

public class MeshVelo : MonoBehaviour {

	public static MeshVelo self;
	public Camera MainCamera;
	public GameObject needleHolder;
	// Use this for initialization
	void Start () {
		self = this;
	}
	public static void setPos()
	{
		if (self != null)
		{
			// Repositioning happens only when this object has an Animation component.
			if(self.animation!=null)
			{
				self.transform.position=self.MainCamera.ScreenToWorldPoint(new Vector3(Screen.width*0.0955f,Screen.height*0.666f,0.666f));
			}
		}
	}
	// Update is called once per frame
	void Update () {
		if(Time.frameCount%3!=0){
			return;
		}
		if(Persistent.self!=null){
			if(Persistent.self.secondCamera!=null){
				if(!Persistent.self.secondCamera.enabled){
					
					if(Motorcycle_Controller.self!=null){
						if(!BodyTrigger.finish){
							if(!Motorcycle_Controller.crash){
								setPos ();
								if(needleHolder!=null){
									float speed=Motorcycle_Controller.forwardSpeed;
									// The needle angle works out to speed × 300 / 7 degrees, so
									// speed 7 gives 300; negative speeds are held at 0.
									float scalar=(speed*100)/700;
									scalar *=300;
									if(scalar<0){
										scalar=0;
									}
									needleHolder.transform.localEulerAngles=new Vector3(0,0,-scalar);
								}
							}
						}
					}
				}
			}
		}
	
	}
}
