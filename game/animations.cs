/*
 * Drives a rider's limb IK and trick animations on top of an Animator. Update reads touch or key
 * input while the parent's carMotor reports inAir and sets one of four Animator bools. FixedUpdate
 * then plays the matching trick by counting fixed steps: it fades the IK weights toward zero so
 * the clip shows, eases them back to rest values, and clears the bool. A "crash" bool detaches the
 * rider and switches off IK and animation until Update restores everything two seconds later.
 * LateUpdate copies the target transforms onto the hand and foot goals, and Update leans the spine
 * goal with steering input.
 */
using UnityEngine;
using RootMotion.FinalIK;
public class animations : MonoBehaviour
{
    public BipedIK bipedIK;
    public Animator anim;
    public Transform footTargetBipedLeft;
    public Transform footTargetBipedRight;
    public Transform handTargetBipedRight;
    public Transform handTargetBipedLeft;
    public Transform spineStartTarget;
    public Transform spineRightTarget;
    public Transform spineLeftTarget;
    public Transform handleBarTarget;
    public Transform normalPositionTarget;
    /// <summary>
    /// weight is the feet position weight, weight2 the hands position weight and weightRot the feet
    /// rotation weight; their rest values are 0.8, 1 and 0.9, set on recovery and at the end of
    /// each trick.
    /// </summary>
    public float weight = 0f;
    public float weight2 = 0f;
    public float weightRot = 0f;
    /// <summary>
    /// Counts fixed steps since the current trick began; the trick windows below compare against
    /// it, and it returns to 0 on finish, crash or recovery.
    /// </summary>
    public int frameCounter;
    
    /// <summary>
    /// Set in Update whenever any of the four trick bools is on, so no new trick starts until the
    /// current one clears its bool.
    /// </summary>
    private bool isDoingATrick = false;

    
    /// <summary>
    /// Time.time of the last crash; Update restores the rider once two seconds have passed after
    /// it.
    /// </summary>
    public float countDown = 0f;
    /// <summary>
    /// Original parent captured in Start so recovery can reattach after a crash sets the parent to
    /// null.
    /// </summary>
    public Transform parent;

    public GameObject root;
    public Transform explPos;
    public GameObject jumpGUis;
    public GameObject leftRightGUis;


    // Use this for initialization
    void Start()
    {
		// Turns off physics collisions between objects on layer 8 and other objects on layer 8.
		Physics.IgnoreLayerCollision(8,8,true);
        parent = transform.parent;
    }

    void FixedUpdate()
    {
        // Clearing every trick bool and frameCounter here means recovery starts from the idle
        // state rather than resuming a half-finished trick; disabling the Animator makes the check
        // below return in this same step.
        if (anim.GetBool("crash"))
        {
            bipedIK.enabled = false;
            anim.enabled = false;
            transform.parent = null;
            root.active = true;
            countDown = Time.time;
            anim.SetBool("crash", false);
            anim.SetBool("superman", false);
            anim.SetBool("airwalk", false);
            anim.SetBool("handlebarsit", false);
            anim.SetBool("flip", false);
            frameCounter = 0;
        }

        // While the Animator is off, between crash and recovery, no trick logic runs.
        if (!anim.enabled)
        {
            return;
        }


        
        
        // Only one trick advances per step: flip is tested first, then handlebarsit, airwalk and
        // superman, so if input set several bools at once the earliest in this chain plays. Inside
        // FixedUpdate Time.deltaTime returns the fixed step, so at a 0.02 s step a rate of 2 moves
        // a weight 4% of its remaining distance per step.
        if (anim.GetBool("flip"))
        {
            anim.speed = 1f;
            // Incremented before the checks, so the first step of a trick sees 1.
            frameCounter++;


            // Steps 1 to 49 fade the hand and foot goals out so the flip clip moves the limbs
            // freely; steps 50 to 52 leave the weights untouched.
            if (frameCounter < 50)
            {
                weight = Mathf.Lerp(weight, 0f, 2.2f * Time.deltaTime);
                weight2 = Mathf.Lerp(weight2, 0f, 2f * Time.deltaTime);
                weightRot = Mathf.Lerp(weightRot, 0f, 2f * Time.deltaTime);


                bipedIK.SetIKPositionWeight(AvatarIKGoal.LeftFoot, weight);
                bipedIK.SetIKPositionWeight(AvatarIKGoal.RightFoot, weight);
                bipedIK.SetIKPositionWeight(AvatarIKGoal.LeftHand, weight2);
                bipedIK.SetIKPositionWeight(AvatarIKGoal.RightHand, weight2);

                bipedIK.SetIKRotationWeight(AvatarIKGoal.LeftFoot, weightRot);
                bipedIK.SetIKRotationWeight(AvatarIKGoal.RightFoot, weightRot);
            }

            if (frameCounter > 52)
            {
                // Steps 53 to 58 ease back toward rest; at a 0.02 s step each moves 12% of the
                // remaining gap, so six steps cover about 54% (1 - 0.88^6) before the end step
                // snaps the rest.
                weight = Mathf.Lerp(weight, 0.8f, 6f * Time.deltaTime);
                weight2 = Mathf.Lerp(weight2, 1f, 6f * Time.deltaTime);
                weightRot = Mathf.Lerp(weightRot, 0.9f, 6f * Time.deltaTime);


                bipedIK.SetIKPositionWeight(AvatarIKGoal.LeftFoot, weight);
                bipedIK.SetIKPositionWeight(AvatarIKGoal.RightFoot, weight);
                bipedIK.SetIKPositionWeight(AvatarIKGoal.LeftHand, weight2);
                bipedIK.SetIKPositionWeight(AvatarIKGoal.RightHand, weight2);

                bipedIK.SetIKRotationWeight(AvatarIKGoal.LeftFoot, weightRot);
                bipedIK.SetIKRotationWeight(AvatarIKGoal.RightFoot, weightRot);
            }

            // From step 59 the bool is cleared and every goal, both hands included, is set
            // straight to its rest weight; the weight fields themselves keep their eased values.
            if (frameCounter > 58)
            {
                anim.SetBool("flip", false);
                bipedIK.SetIKPositionWeight(AvatarIKGoal.LeftFoot, 0.8f);
                bipedIK.SetIKPositionWeight(AvatarIKGoal.RightFoot, 0.8f);
                bipedIK.SetIKPositionWeight(AvatarIKGoal.LeftHand, 1f);
                bipedIK.SetIKPositionWeight(AvatarIKGoal.RightHand, 1f);

                bipedIK.SetIKRotationWeight(AvatarIKGoal.LeftFoot, 0.9f);
                bipedIK.SetIKRotationWeight(AvatarIKGoal.RightFoot, 0.9f);
                frameCounter = 0;
            }
        }


        else if (anim.GetBool("handlebarsit"))
        {
            // Speed is raised for this clip and the windows are longer; anim.speed returns to 1 in
            // the final else branch once no trick bool is set.
            anim.speed = 1.8f;
            frameCounter++;


            // Steps 1 to 39 fade the feet and right hand out quickly (rate 12) while pulling this
            // object toward handleBarTarget; the left hand goal keeps its weight in this trick.
            if (frameCounter < 40)
            {
                weight = Mathf.Lerp(weight, 0f, 12f * Time.deltaTime);
                weight2 = Mathf.Lerp(weight2, 0f, 12f * Time.deltaTime);

                weightRot = Mathf.Lerp(weightRot, 0f, 12f * Time.deltaTime);

                transform.position = Vector3.Lerp(transform.position, new Vector3(handleBarTarget.position.x, handleBarTarget.position.y, handleBarTarget.position.z), 15 * Time.deltaTime);

                bipedIK.SetIKPositionWeight(AvatarIKGoal.LeftFoot, weight);
                bipedIK.SetIKPositionWeight(AvatarIKGoal.RightFoot, weight);
                bipedIK.SetIKPositionWeight(AvatarIKGoal.RightHand, weight2);

                bipedIK.SetIKRotationWeight(AvatarIKGoal.LeftFoot, weightRot);
                bipedIK.SetIKRotationWeight(AvatarIKGoal.RightFoot, weightRot);
            }
            // Steps 83 to 115 ease the weights back and slide the object toward
            // normalPositionTarget at rate 4; steps 40 to 82 change neither weights nor position.
            if (frameCounter > 82)
            {
                weight = Mathf.Lerp(weight, 0.8f, 6f * Time.deltaTime);
                weight2 = Mathf.Lerp(weight2, 1f, 6f * Time.deltaTime);
                weightRot = Mathf.Lerp(weightRot, 0.9f, 6f * Time.deltaTime);

                transform.position = Vector3.Lerp(transform.position, new Vector3(normalPositionTarget.position.x, normalPositionTarget.position.y, normalPositionTarget.position.z), 4 * Time.deltaTime);

                bipedIK.SetIKPositionWeight(AvatarIKGoal.LeftFoot, weight);
                bipedIK.SetIKPositionWeight(AvatarIKGoal.RightFoot, weight);
                bipedIK.SetIKPositionWeight(AvatarIKGoal.RightHand, weight2);

                bipedIK.SetIKRotationWeight(AvatarIKGoal.LeftFoot, weightRot);
                bipedIK.SetIKRotationWeight(AvatarIKGoal.RightFoot, weightRot);
            }
            // At step 116 the trick ends like the flip, restoring all six weights.
            if (frameCounter > 115)
            {
                anim.SetBool("handlebarsit", false);
                bipedIK.SetIKPositionWeight(AvatarIKGoal.LeftFoot, 0.8f);
                bipedIK.SetIKPositionWeight(AvatarIKGoal.RightFoot, 0.8f);
                bipedIK.SetIKPositionWeight(AvatarIKGoal.LeftHand, 1f);
                bipedIK.SetIKPositionWeight(AvatarIKGoal.RightHand, 1f);

                bipedIK.SetIKRotationWeight(AvatarIKGoal.LeftFoot, 0.9f);
                bipedIK.SetIKRotationWeight(AvatarIKGoal.RightFoot, 0.9f);
                frameCounter = 0;
            }
        }


        else if (anim.GetBool("airwalk"))
        {
            anim.speed = 1.5f;
            frameCounter++;


            // Airwalk fades only the feet and left hand for steps 1 to 44, holds through step 95,
            // eases back for steps 96 to 105 and ends at step 106; the right hand goal keeps its
            // weight throughout.
            if (frameCounter < 45)
            {
                weight = Mathf.Lerp(weight, 0f, 2f * Time.deltaTime);
                weight2 = Mathf.Lerp(weight2, 0f, 2f * Time.deltaTime);

                weightRot = Mathf.Lerp(weightRot, 0f, 2f * Time.deltaTime);


                bipedIK.SetIKPositionWeight(AvatarIKGoal.LeftFoot, weight);
                bipedIK.SetIKPositionWeight(AvatarIKGoal.RightFoot, weight);
                bipedIK.SetIKPositionWeight(AvatarIKGoal.LeftHand, weight2);

                bipedIK.SetIKRotationWeight(AvatarIKGoal.LeftFoot, weightRot);
                bipedIK.SetIKRotationWeight(AvatarIKGoal.RightFoot, weightRot);
            }

            if (frameCounter > 95)
            {
                weight = Mathf.Lerp(weight, 0.8f, 6f * Time.deltaTime);
                weight2 = Mathf.Lerp(weight2, 1f, 6f * Time.deltaTime);
                weightRot = Mathf.Lerp(weightRot, 0.9f, 6f * Time.deltaTime);


                bipedIK.SetIKPositionWeight(AvatarIKGoal.LeftFoot, weight);
                bipedIK.SetIKPositionWeight(AvatarIKGoal.RightFoot, weight);
                bipedIK.SetIKPositionWeight(AvatarIKGoal.LeftHand, weight2);

                bipedIK.SetIKRotationWeight(AvatarIKGoal.LeftFoot, weightRot);
                bipedIK.SetIKRotationWeight(AvatarIKGoal.RightFoot, weightRot);
            }

            if (frameCounter > 105)
            {

                anim.SetBool("airwalk", false);
                bipedIK.SetIKPositionWeight(AvatarIKGoal.LeftFoot, 0.8f);
                bipedIK.SetIKPositionWeight(AvatarIKGoal.RightFoot, 0.8f);
                bipedIK.SetIKPositionWeight(AvatarIKGoal.LeftHand, 1f);
                bipedIK.SetIKPositionWeight(AvatarIKGoal.RightHand, 1f);

                bipedIK.SetIKRotationWeight(AvatarIKGoal.LeftFoot, 0.9f);
                bipedIK.SetIKRotationWeight(AvatarIKGoal.RightFoot, 0.9f);
                frameCounter = 0;
            }
        }
        else if (anim.GetBool("superman"))
        {
            anim.speed = 1.3f;
            frameCounter++;


            // Superman fades both hands and feet for steps 1 to 64, holds, eases back for steps 91
            // to 110 and ends at step 111.
            if (frameCounter < 65)
            {
                weight = Mathf.Lerp(weight, 0f, 2f * Time.deltaTime);
                weight2 = Mathf.Lerp(weight2, 0f, 2f * Time.deltaTime);

                weightRot = Mathf.Lerp(weightRot, 0f, 2f * Time.deltaTime);


                bipedIK.SetIKPositionWeight(AvatarIKGoal.LeftFoot, weight);
                bipedIK.SetIKPositionWeight(AvatarIKGoal.RightFoot, weight);
                bipedIK.SetIKPositionWeight(AvatarIKGoal.LeftHand, weight2);
                bipedIK.SetIKPositionWeight(AvatarIKGoal.RightHand, weight2);

                bipedIK.SetIKRotationWeight(AvatarIKGoal.LeftFoot, weightRot);
                bipedIK.SetIKRotationWeight(AvatarIKGoal.RightFoot, weightRot);
            }
            if (frameCounter > 90)
            {
                weight = Mathf.Lerp(weight, 0.8f, 6f * Time.deltaTime);
                weight2 = Mathf.Lerp(weight2, 1f, 6f * Time.deltaTime);
                weightRot = Mathf.Lerp(weightRot, 0.9f, 6f * Time.deltaTime);


                bipedIK.SetIKPositionWeight(AvatarIKGoal.LeftFoot, weight);
                bipedIK.SetIKPositionWeight(AvatarIKGoal.RightFoot, weight);
                bipedIK.SetIKPositionWeight(AvatarIKGoal.LeftHand, weight2);
                bipedIK.SetIKPositionWeight(AvatarIKGoal.RightHand, weight2);

                bipedIK.SetIKRotationWeight(AvatarIKGoal.LeftFoot, weightRot);
                bipedIK.SetIKRotationWeight(AvatarIKGoal.RightFoot, weightRot);
            }
            if (frameCounter > 110)
            {

                anim.SetBool("superman", false);
                bipedIK.SetIKPositionWeight(AvatarIKGoal.LeftFoot, 0.8f);
                bipedIK.SetIKPositionWeight(AvatarIKGoal.RightFoot, 0.8f);
                bipedIK.SetIKPositionWeight(AvatarIKGoal.LeftHand, 1f);
                bipedIK.SetIKPositionWeight(AvatarIKGoal.RightHand, 1f);

                bipedIK.SetIKRotationWeight(AvatarIKGoal.LeftFoot, 0.9f);
                bipedIK.SetIKRotationWeight(AvatarIKGoal.RightFoot, 0.9f);
                frameCounter = 0;
            }
        }
        else
        {
            // With no trick active, normal playback speed is restored.
            anim.speed = 1f;
        }
    }

    void Update()
    {
        // Recovery fires when countDown + 2 s is behind Time.time while the Animator is off; for
        // example, a crash at 10.0 s restores on the first frame after 12.0 s. It reattaches,
        // snaps to normalPositionTarget and resets the weight fields to rest, so the next trick
        // fade starts from known values.
        if (countDown + 2f < Time.time && !anim.enabled)
        {
            transform.parent = parent;
            bipedIK.enabled = true;
            anim.enabled = true;
            transform.position = normalPositionTarget.position;
            transform.rotation = normalPositionTarget.rotation;
            transform.parent = parent;
            countDown = 0f;
            frameCounter = 0;

            bipedIK.SetIKPositionWeight(AvatarIKGoal.LeftFoot, 0.8f);
            bipedIK.SetIKPositionWeight(AvatarIKGoal.RightFoot, 0.8f);
            bipedIK.SetIKPositionWeight(AvatarIKGoal.LeftHand, 1f);
            bipedIK.SetIKPositionWeight(AvatarIKGoal.RightHand, 1f);

            bipedIK.SetIKRotationWeight(AvatarIKGoal.LeftFoot, 0.9f);
            bipedIK.SetIKRotationWeight(AvatarIKGoal.RightFoot, 0.9f);

            weight = 0.8f;
            weight2 = 1f;
            weightRot = 0.9f;

            // Deactivates the object that the crash switched on.
            root.active = false;
        }


        // Besides skipping input while down, this return keeps the carMotor lookup below from
        // reading the null parent left by a crash.
        if (!anim.enabled)
        {
            return;
        }

        if (anim.GetBool("superman") || anim.GetBool("airwalk") || anim.GetBool("handlebarsit") || anim.GetBool("flip"))
        {
            isDoingATrick = true;
        }
        else
        {
            isDoingATrick = false;
        }

        // Tricks can start only while the parent's carMotor reports inAir and no trick bool is on;
        // on the ground the steering buttons show and the jump buttons hide.
        if (transform.parent.gameObject.GetComponent<carMotor>().inAir && !isDoingATrick)
        {
            // On Android and iOS, each touch that began this frame is hit-tested against four
            // named GUI textures under jumpGUIs; several hits in one frame can set several bools,
            // and FixedUpdate's chain then decides which plays.
            if (UnityEngine.Application.platform == RuntimePlatform.Android || UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer)
            {
                jumpGUis.SetActive(true);
                leftRightGUis.SetActive(false);
                for (int i = 0; i < Input.touchCount; ++i)
                {
                    if (Input.GetTouch(i).phase == TouchPhase.Began && !isDoingATrick)
                    {
                        if (GameObject.Find("jumpGUIs/airwalk").guiTexture.HitTest(Input.GetTouch(i).position))
                        {
                            anim.SetBool("airwalk", true);
                        }
                        if (GameObject.Find("jumpGUIs/flip").guiTexture.HitTest(Input.GetTouch(i).position))
                        {
                            anim.SetBool("flip", true);
                        }
                        if (GameObject.Find("jumpGUIs/handlebarsit").guiTexture.HitTest(Input.GetTouch(i).position))
                        {
                            anim.SetBool("handlebarsit", true);
                        }
                        if (GameObject.Find("jumpGUIs/superman").guiTexture.HitTest(Input.GetTouch(i).position))
                        {
                            anim.SetBool("superman", true);
                        }
                    }
                }

            }
            else
            {
                // Keys f, g, h and j map to superman, airwalk, handlebarsit and flip; the else-if
                // chain starts at most one trick per frame.
                if (Input.GetKeyDown("f") && !isDoingATrick)
                {
                    anim.SetBool("superman", true);
                }
                else if (Input.GetKeyDown("g") && !isDoingATrick)
                {
                    anim.SetBool("airwalk", true);
                }
                else if (Input.GetKeyDown("h") && !isDoingATrick)
                {
                    anim.SetBool("handlebarsit", true);
                }
                else if (Input.GetKeyDown("j") && !isDoingATrick)
                {
                    anim.SetBool("flip", true);
                }
            }
        }
        else
        {
            leftRightGUis.SetActive(true);
            if (jumpGUis)
            {
                jumpGUis.SetActive(false);
            }
        }



		// Steering lean applies on desktop, or on mobile only when both joystick objects exist;
		// otherwise the spine drifts back to spineStartTarget.
		if ((GameObject.Find("rightJoy")&&GameObject.Find("leftJoy")) || (UnityEngine.Application.platform != RuntimePlatform.Android && UnityEngine.Application.platform != RuntimePlatform.IPhonePlayer))
		{
	        // A tap on a joystick object, or a horizontal axis beyond 0.3 in either direction,
	        // leans toward that side's target, with right tested before left. Only x and z are
	        // eased, at rate 6, which at 60 fps is 10% of the remaining gap per frame.
	        if ((GameObject.Find("rightJoy") && GameObject.Find("rightJoy").GetComponent<Joystick>().tapCount > 0) || Input.GetAxis("Horizontal") > 0.3)
	        {
				bipedIK.solvers.spine.IKPosition.x = Mathf.Lerp(bipedIK.solvers.spine.IKPosition.x, spineRightTarget.position.x, 6f * Time.deltaTime);
				bipedIK.solvers.spine.IKPosition.z = Mathf.Lerp(bipedIK.solvers.spine.IKPosition.z, spineRightTarget.position.z, 6f * Time.deltaTime);
	        }
			else if ((GameObject.Find("leftJoy") && GameObject.Find("leftJoy").GetComponent<Joystick>().tapCount > 0) || Input.GetAxis("Horizontal") < -0.3)
	        {
	            bipedIK.solvers.spine.IKPosition.x = Mathf.Lerp(bipedIK.solvers.spine.IKPosition.x, spineLeftTarget.position.x, 6f * Time.deltaTime);
	            bipedIK.solvers.spine.IKPosition.z = Mathf.Lerp(bipedIK.solvers.spine.IKPosition.z, spineLeftTarget.position.z, 6f * Time.deltaTime);
	        }
	        else
	        {
	            bipedIK.solvers.spine.IKPosition.x = Mathf.Lerp(bipedIK.solvers.spine.IKPosition.x, spineStartTarget.position.x, 6f * Time.deltaTime);
	            bipedIK.solvers.spine.IKPosition.z = Mathf.Lerp(bipedIK.solvers.spine.IKPosition.z, spineStartTarget.position.z, 6f * Time.deltaTime);
	        }
		}
        else
        {
            bipedIK.solvers.spine.IKPosition.x = Mathf.Lerp(bipedIK.solvers.spine.IKPosition.x, spineStartTarget.position.x, 6f * Time.deltaTime);
            bipedIK.solvers.spine.IKPosition.z = Mathf.Lerp(bipedIK.solvers.spine.IKPosition.z, spineStartTarget.position.z, 6f * Time.deltaTime);
        }
        // The spine goal height is pinned to spineStartTarget each frame rather than eased.
        bipedIK.solvers.spine.IKPosition.y = spineStartTarget.position.y;
    }


    /// <summary>
    /// Goal positions and rotations follow their targets every frame regardless of trick state; the
    /// weights set in FixedUpdate and Update decide how strongly each goal pulls. LateUpdate runs
    /// after the Animator has updated the pose.
    /// </summary>
    void LateUpdate()
    {


        bipedIK.SetIKPosition(AvatarIKGoal.LeftFoot, footTargetBipedLeft.position);
        bipedIK.SetIKRotation(AvatarIKGoal.LeftFoot, footTargetBipedLeft.rotation);



        bipedIK.SetIKPosition(AvatarIKGoal.RightFoot, footTargetBipedRight.position);
        bipedIK.SetIKRotation(AvatarIKGoal.RightFoot, footTargetBipedRight.rotation);



        bipedIK.SetIKPosition(AvatarIKGoal.LeftHand, handTargetBipedLeft.position);
        bipedIK.SetIKRotation(AvatarIKGoal.LeftHand, handTargetBipedLeft.rotation);
        bipedIK.SetIKPosition(AvatarIKGoal.RightHand, handTargetBipedRight.position);
        bipedIK.SetIKRotation(AvatarIKGoal.RightHand, handTargetBipedRight.rotation);


    }
}
