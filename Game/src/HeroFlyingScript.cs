/*
 * Moves this object sideways from button input and eases its z tilt back toward zero while no
 * button is held.
 */
using UnityEngine;

public class HeroFlyingScript : MonoBehaviour {

	bool istilt;
	bool isButtonPressed;
	float steer;
	bool isControl;
	bool isRight;
	float curZVal;
	public float steerVal;
	public float turnFactor;
	// Use this for initialization
	void Start () {
		steer=0;
		curZVal=0;
		istilt=false;
	}
	
	public void RightButtonDown(float val){
		// val is a magnitude that the left button negates; passing 0 stops sideways movement.
		steer=val;
	}
	public void LeftButtonDown(float val){
		steer=-val;
	}
	// Update is called once per frame
	void Update () {
		if(steer==0){
			isButtonPressed=false;

			if(curZVal<0.1f && curZVal>0)
				curZVal=0;

			if(curZVal>-0.1f && curZVal<0)
				curZVal=0;

			// Moves 20 degrees per second toward 0; values within 0.1 of 0 were snapped to 0 just
			// before.
			if(curZVal>0){
				curZVal-=Time.deltaTime*20f;
			}else if(curZVal<0){
				curZVal+=Time.deltaTime*20f;
			}
			transform.localEulerAngles=new Vector3(transform.localEulerAngles.x,transform.localEulerAngles.y,curZVal);
		}
		if(steer!=0){
			isButtonPressed=true;
		}

		if(isButtonPressed){
			// Moves steer*turnFactor units per second along local x: steer 2 and turnFactor 5 give
			// 10 units/s.
			transform.localPosition=new Vector3(transform.localPosition.x+Time.deltaTime*steer*turnFactor,transform.localPosition.y,transform.localPosition.z);
		}


	}

	public void SetSpeed(float speedVal){
	}

	public void SetTilt(){
		istilt=true;
	}
}
