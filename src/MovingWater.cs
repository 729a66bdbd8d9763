using UnityEngine;

public class MovingWater : MonoBehaviour {
	//Moving Material ~~~~~~~~~~~~~~~~
	public Material SelfMaterial; //Assign the water object's material to this variable
	
	//Set the direction and speed the water will move and the "bouncing" limit
	//This shader tiles the Texture it uses
	public Vector2 MoveSpeedXY = new Vector2(0.1f,0.1f);
	/// <summary>
	/// Each axis goes back and forth between 0 and PingPongXY times 0.15. At the default 20 and
	/// speed 0.1, the offset runs from 0 to 3 over 200 seconds each way.
	/// </summary>
	public Vector2 PingPongXY = new Vector2(20f,20f);
	
	//Water Transparency (Alpha Color) ~~~~~~~~~~~~~~~~
	//Highly recommended to disable this under mobile / low end platform!
	public bool ChangeWaterTransparency = true;
	/// <summary>
	/// Values of 1 or less update every frame, which also keeps the modulo below from running with
	/// zero.
	/// </summary>
	public int UpdateWaterTransparencyFrame = 1;
	private float MaxAlpha;
	
	void Awake() {
		if(SelfMaterial){
			if(ChangeWaterTransparency){
				// MaxAlpha is taken only here. If transparency is switched on later, it stays 0
				// and the water fades out.
				MaxAlpha = SelfMaterial.color.a;
			}
		}else{
			Debug.LogWarning("Failed to find a water material for MovingWater!",gameObject);//Give us an warning message in game console if no material found
		}
	}
	
	void Update () {
		if(!SelfMaterial){//if script can't find the material then do nothing.
			return;	
		}
		
		//Pingpong the value between 0 to max value (PingPongXY)
		Vector2 AnimatedPingPong = new Vector2(Mathf.PingPong(Time.time * MoveSpeedXY.x,PingPongXY.x) * 0.15f,
											   Mathf.PingPong(Time.time * MoveSpeedXY.y,PingPongXY.y) * 0.15f);
		//Assigning animated offsets into material
		SelfMaterial.mainTextureOffset = new Vector2(AnimatedPingPong.x,AnimatedPingPong.y);
		
		//Control the water transparency with Lerp
		//Related to the material alpha channel (Reflective shader's Reflection Color0)
		if(ChangeWaterTransparency){
			//This frame skip makes process significantly faster then not skiping
			//This is a *must* for mobile platform or low specs platforms...
			if(UpdateWaterTransparencyFrame <= 1 || Time.frameCount%UpdateWaterTransparencyFrame == 0){
				// Each update eases alpha toward a fresh random value in 0..MaxAlpha, closing
				// 2*deltaTime of the gap.
				SelfMaterial.color = new Color(SelfMaterial.color.r,
											   SelfMaterial.color.g,
											   SelfMaterial.color.b,
											   Mathf.Lerp(SelfMaterial.color.a,
											   Random.Range(0f,MaxAlpha),
											   2f *Time.deltaTime));
			}
		}
	}
}
