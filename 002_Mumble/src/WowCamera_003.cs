/*
 * Drives a third-person orbit camera around target. Update finds the local avatar, runs scripted
 * zooms, and hides the avatar and pilot seat once the camera comes in to minDistance, showing them
 * again when it moves out. LateUpdate, after a short start-up phase that only eases the pitch,
 * reads mouse drag, movement axes and the scroll wheel. It builds yaw, pitch and roll from these,
 * then places the camera behind the target, optionally pulled in by a wall raycast. Zoom requests
 * set flags that Update steps through zoom_in_out each frame.
 */
using UnityEngine;
using System.Collections;

public class WowCamera_003 : MonoBehaviour
{

    public Transform target;
    public float targetHeight = 3.0f;
    public float distance = 9.0f;
    public float offsetFromWall = 0.1f;
    public float maxDistance = 100f;
    public float minDistance = .6f;
    public float xSpeed = 200.0f;
    public float ySpeed = 200.0f;
    /// <summary>
    /// Pitch limits in degrees, applied through ClampAngle every LateUpdate.
    /// </summary>
    public int yMinLimit = -80;
    public int yMaxLimit = 80;
    public int zoomRate = 40;
    public float rotationDampening = 3.0f;
    public float zoomDampening = 5.0f;
    /// <summary>
    /// -1 sets every bit, so the wall linecast tests all layers.
    /// </summary>
    public LayerMask collisionLayers = -1;
    public bool lockToRearOfTarget = true;
    public bool allowMouseInputX = true;
    public bool allowMouseInputY = true;
    public bool webScreenMode = false;
    // needed for web screen mode(avoid link floating)
    public bool cameraStartingOn = false;
    public float cameraStartingTime = 0.2f;
    public bool autoZoom = false;


    /// <summary>
    /// Tracks whether the avatar is currently shown, so that hiding and showing happen once per
    /// threshold crossing.
    /// </summary>
    private bool player_actif = true;


    private GameObject playerSkin;
    private GameObject vehicle;

    private AvatarAnim avanim;



    private int xMinLimit = -360;
    private int xMaxLimit = 360;
    public float landscapeBackStiffness = 5.0f;



    private float xDeg = 0.0f;
    private float yDeg = 0.0f;

    /// <summary>
    /// Start-up pitch, saved by CameraStartingPosition and restored by init_pos_camera.
    /// </summary>
    private float yDeg_origin = 0.0f;
    private float zDeg = 0.0f;
    private float currentDistance = 0f;
    private float desiredDistance = 0f;
    /// <summary>
    /// Written by every zoom and by the wall linecast; Update compares it with minDistance to
    /// decide whether the avatar is visible.
    /// </summary>
    private float correctedDistance = 0f;
    private bool rotateBehind = false;

    private bool zoom_max = false;

    private bool zoom_to_value = false;
    private bool zoom_in = true;
    private float DistanceToReach = 0f;



    public void Init()
    {
        cameraStartingOn = true;
        StartPositionningCamera();
    }

    // Use this for initialization
    void Start()
    {

        // Yaw and pitch start from the camera's current orientation, so the first frame does not
        // jump.
        Vector3 angles = transform.eulerAngles;
        xDeg = angles.y;
        yDeg = angles.x;


        currentDistance = distance;
        desiredDistance = distance;
        correctedDistance = distance;

        // Make the rigid body not change rotation
        if (GetComponent<Rigidbody>())
        {
            GetComponent<Rigidbody>().freezeRotation = true;
        }
        if (lockToRearOfTarget)
        {
            rotateBehind = true;
        }

        Init();

    }

    void Update()
    {

        if (!playerSkin)
        {
            // Nothing else in Update runs until an object tagged "localAvatar" exists.
            playerSkin = GameObject.FindGameObjectWithTag("localAvatar");

        }
        else
        {

            if (zoom_max)
            {
                if (correctedDistance > minDistance)
                {
                    // Steps in by 0.1 of scroll input each frame until correctedDistance reaches
                    // minDistance.
                    zoom_in_out(0.1f);
                }
                else
                {
                    zoom_max = false;
                }
            }
            else if (zoom_to_value)
            {
                // The direction is fixed when the zoom is requested, and the zoom stops as soon as
                // the distance reaches or passes DistanceToReach.
                if (correctedDistance < DistanceToReach && !zoom_in)
                {
                    zoom_in_out(-0.1f);
                }
                else if (correctedDistance > DistanceToReach && zoom_in)
                {
                    zoom_in_out(0.1f);
                }
                else
                {
                    zoom_to_value = false;
                }




            }


            // At or below minDistance the view counts as first-person and the avatar is hidden.
            if (correctedDistance <= minDistance)
            {
                if (player_actif)
                {

                    desactiver_player();
                    player_actif = false;
                }
            }
            else
            {
                if (!player_actif)
                {

                    activer_player();
                    player_actif = true;

                }


            }
        }
    }



    private void activer_player()
    {
        // Skipped when an object tagged "LocalEther" exists; otherwise the animation state saved
        // by desactiver_player is restored after reactivation.
        if (GameObject.FindGameObjectWithTag("LocalEther") == null)
        {
            playerSkin.SetActive(true);
            AvatarAnimController avatar_anim = playerSkin.GetComponentInChildren<AvatarAnimController>();
            avatar_anim.set_current_anim_avatar_state(avanim);
        }


        if (vehicle != null)
        {
            GameObject pilot_seat = FindInChildrenWithTag(vehicle.gameObject, "pilotSeat");


            if (pilot_seat != null)
            {
                pilot_seat.SetActive(true);
            }
        }
    }


    private void desactiver_player()
    {

        if (GameObject.FindGameObjectWithTag("LocalEther") == null)
        {
            AvatarAnimController avatar_anim = playerSkin.GetComponentInChildren<AvatarAnimController>();
            // The animation state is saved before the object is deactivated, so activer_player can
            // restore it.
            avanim = avatar_anim.get_current_anim_avatar_state();


            playerSkin.SetActive(false);

        }




        // Searches the avatar's parent, including inactive children. A shuttle is preferred over a
        // ship, and the vehicle is remembered so activer_player can show its pilot seat again.
        GameObject myShuttle = FindInChildrenWithTag(playerSkin.transform.parent.gameObject, "myShuttle");

        GameObject myShip = FindInChildrenWithTag(playerSkin.transform.parent.gameObject, DB_FlyShipCentralCommand.tag_vessel_in_translation);


        if (myShuttle != null || myShip != null)
        {
            if (myShuttle != null)
            {
                vehicle = myShuttle;
            }
            else
            {

                vehicle = myShip;

            }

            GameObject pilot_seat = FindInChildrenWithTag(vehicle.gameObject, "pilotSeat");


            if (pilot_seat != null)
            {
                pilot_seat.SetActive(false);
            }
        }



    }

    public void init_pos_camera()
    {
        yDeg = yDeg_origin;
    }

    //called when user log in
    public void StartPositionningCamera()
    {
        StartCoroutine(CameraStartingPosition(cameraStartingTime));
    }

    //When the game starts, wait some time for smooth animated starting position	
    IEnumerator CameraStartingPosition(float waitTime)
    {
        float targetRotationAngleX = target.eulerAngles.x;
        float currentRotationAngleX = transform.eulerAngles.x+(targetHeight*10);
        // The pitch is computed only once, at the start; after waitTime the flag drops and
        // LateUpdate switches to normal control.
        yDeg_origin = Mathf.LerpAngle(currentRotationAngleX, targetRotationAngleX, rotationDampening * Time.deltaTime);
        yield return new WaitForSeconds(waitTime);
        cameraStartingOn = false;
    }


    //Only Move camera after everything else has been updated
    void LateUpdate()
    {

        if (!target)
        {
            return;
        }

        if (cameraStartingOn)
        {
            float targetRotationAngleX = target.eulerAngles.x;
            float currentRotationAngleX = this.transform.eulerAngles.x+(targetHeight*10);
            // Offsets the pitch by targetHeight times 10 degrees (30 with the default 3) and eases
            // toward the target's pitch. With rotationDampening 3 and a 0.02 s frame, the step
            // factor is 0.06.
            yDeg = Mathf.LerpAngle(currentRotationAngleX, targetRotationAngleX, rotationDampening * Time.deltaTime);
        }
        else
        {

            // the mouse outside the window does not steer the camera, which still follows the target
            bool mouseOutside = Input.mousePosition.x < 0 || Input.mousePosition.y < 0 || Input.mousePosition.x > Screen.width ||
                Input.mousePosition.y > Screen.height;

            // Mouse drag with either button steers the camera only while the pointer is inside the
            // window.
            if (!mouseOutside && (Input.GetMouseButton(0) || Input.GetMouseButton(1)))
            {

                // added for web screen mode
                if (webScreenMode)
                {
                    if (!StaticSwitches.hitWebScreen)
                    {

                        if (allowMouseInputX)
                        {
                            // The 0.02 factor scales the axis value; with xSpeed 200, an axis
                            // value of 1 turns the yaw by 4 degrees.
                            xDeg += Input.GetAxis("Mouse X") * xSpeed * 0.02f;
                        }
                        else
                        {
                            RotateBehindTarget();
                        }

                        if (allowMouseInputY)
                        {
                            yDeg -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f;
                        }


                        if (!lockToRearOfTarget)
                            rotateBehind = false;
                        else
                        {
                            rotateBehind = true;
                        }

                    }

                }

                else
                {

                    if (allowMouseInputX)
                    {
                        xDeg += Input.GetAxis("Mouse X") * xSpeed * 0.02f;
                    }
                    else
                    {
                        RotateBehindTarget();
                    }

                    if (allowMouseInputY)
                    {
                        yDeg -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f;
                    }


                    if (!lockToRearOfTarget)
                        rotateBehind = false;
                    else
                    {
                        rotateBehind = true;
                    }

                }


            }
            // otherwise if rotateBehind, put the camera behind the avatar
            else
                if (Input.GetAxis("Vertical") != 0 || Input.GetAxis("Horizontal") != 0 || rotateBehind)
                {
                    RotateBehindTarget();
                }

            // With the pitch limits of ±80, a pitch of 100 is clamped to 80. A yaw of 365 is first
            // wrapped to 5.
            yDeg = ClampAngle(yDeg, yMinLimit, yMaxLimit);
            xDeg = ClampAngle(xDeg, xMinLimit, xMaxLimit);

            // Landscape Back Stiffness
            float targetRotationAngleZ = target.eulerAngles.z;
            float currentRotationAngleZ = transform.eulerAngles.z;
            zDeg = Mathf.LerpAngle(currentRotationAngleZ, targetRotationAngleZ, landscapeBackStiffness * Time.deltaTime);

            Quaternion rotation = Quaternion.Euler(yDeg, xDeg, zDeg);


            // zoomer normalement...

            if (webScreenMode)
            {
                if (!StaticSwitches.hitWebScreen)
                {
                    // Scroll steps scale with the current distance. With scroll 0.1, frame 0.02 s,
                    // zoomRate 40 and distance 9, the step is 0.72, giving 8.28. The result is
                    // clamped to [minDistance, maxDistance].
                    desiredDistance -= Input.GetAxis("Mouse ScrollWheel") * Time.deltaTime * zoomRate * Mathf.Abs(desiredDistance);
                    desiredDistance = Mathf.Clamp(desiredDistance, minDistance, maxDistance);
                    correctedDistance = desiredDistance;
                }

            }
            else
            {
                desiredDistance -= Input.GetAxis("Mouse ScrollWheel") * Time.deltaTime * zoomRate * Mathf.Abs(desiredDistance);
                desiredDistance = Mathf.Clamp(desiredDistance, minDistance, maxDistance);
                correctedDistance = desiredDistance;
            }



            Vector3 vTargetOffset = new Vector3(0, -targetHeight, 0);
            // Places the camera desiredDistance behind the point targetHeight above the target,
            // along the current rotation.
            Vector3 position = target.position - (rotation * Vector3.forward * desiredDistance + vTargetOffset);

            // specially added for auto zoom (during IMMO mode) after zooming
            if (autoZoom)
            {
                RaycastHit collisionHit;
                Vector3 rayStartPosition = new Vector3(target.position.x, target.position.y + targetHeight * 5, target.position.z);
                //ray cast offset 

                bool isCorrected = false;

                // The linecast starts 5 × targetHeight above the target, so low ground near the
                // avatar does not cut the view.
                if (Physics.Linecast(rayStartPosition, position, out collisionHit, collisionLayers))
                {
                    correctedDistance = Vector3.Distance(rayStartPosition, collisionHit.point) - offsetFromWall;


                    isCorrected = true;
                }
                // An obstruction that is closer than the current distance snaps the camera in at
                // once; otherwise the distance eases toward correctedDistance at zoomDampening
                // speed.
                currentDistance = !isCorrected || correctedDistance > currentDistance ? Mathf.Lerp(currentDistance, correctedDistance, Time.deltaTime * zoomDampening) : correctedDistance;
                currentDistance = Mathf.Clamp(currentDistance, minDistance, maxDistance);
                position = target.position - (rotation * Vector3.forward * currentDistance + vTargetOffset);
            }

            transform.rotation = rotation;
            transform.position = position;
        }
    }

    // voir debut update 
    public void zoom_in_out(float mouse_weel_input)
    {

        // Uses the same distance-scaled formula as the scroll wheel; a positive input zooms in.
        desiredDistance -= mouse_weel_input * Time.deltaTime * zoomRate * Mathf.Abs(desiredDistance);
        desiredDistance = Mathf.Clamp(desiredDistance, minDistance, maxDistance);
        correctedDistance = desiredDistance;

    }


    public void zoomer_maximum()
    {


        zoom_max = true;



    }

    public float get_zoom_value()
    {

        return correctedDistance;


    }

    // permit to set a zoom value 
    public void zoomer_to_value(float value)
    {
        DistanceToReach = value;

        // Compares the target with the current distance to fix the direction. For example, going
        // from 9 to 4 sets zoom_in, and Update then steps inward until the distance reaches 4 or
        // less.
        if (DistanceToReach < correctedDistance)
            zoom_in = true;

        else
            zoom_in = false;

        zoom_to_value = true;
    }


    //Rotate Behind Target
    public void RotateBehindTarget()
    {
        float targetRotationAngle = target.eulerAngles.y;
        float currentRotationAngle = transform.eulerAngles.y;
        // Eases the yaw toward the target's yaw by rotationDampening × frame time each call.
        xDeg = Mathf.LerpAngle(currentRotationAngle, targetRotationAngle, rotationDampening * Time.deltaTime);

        // Stop rotating when near the desired position already
        if (Mathf.Abs(Mathf.DeltaAngle(currentRotationAngle, targetRotationAngle)) < 0.1f)
        {
            if (!lockToRearOfTarget)
                rotateBehind = false;
        }
        // If we are already rotating, rotate to the end
        else
            rotateBehind = true;
    }

    //clamping Angle	
    private static float ClampAngle(float angle, float min, float max)
    {
        // Wraps the angle by one turn at most, then clamps it to [min, max].
        if (angle < -360)
            angle += 360;
        if (angle > 360)
            angle -= 360;
        return Mathf.Clamp(angle, min, max);
    }


    public GameObject FindInChildrenWithTag(GameObject gameObject, string tag)
    {
        // The true argument includes inactive objects, and the result also includes gameObject
        // itself, so the first match in hierarchy order is returned.
        Transform[] children = gameObject.GetComponentsInChildren<Transform>(true);

        foreach (Transform t in children)
        {
            if (t.tag == tag)
            {
                return t.gameObject;
            }
        }
        return null;
    }
}
