/*
 * Applies network updates to a remote unicorn avatar, smoothing each move over a few frames. Awake
 * enables receiving and finds the FPS counter. ReceiveTransform reads position, rotation and an
 * animation number from an SFS object and queues a new state only when something changed. Each
 * Update then moves the transform one step towards the current target and passes the target's
 * animation number to UnicornAnimController. When a target is reached it takes the next queued
 * state, with a frame count derived from the current FPS.
 */
using Sfs2X;
using Sfs2X.Entities.Data;
using System;
using System.Collections;
using UnityEngine;

public class NetworkTransformReceiverUnicorn : MonoBehaviour {

	public float yAdjust;

	private bool receiveMode;

	/// <summary>
	/// Length of one interpolation in seconds, turned into a frame count per target; at 60 fps, 0.2
	/// gives 12 frames.
	/// </summary>
	public float interpolationPeriod = 0.2F;

	/// <summary>
	/// Pending NetworkTransform targets in arrival order, taken one at a time only after the
	/// previous interpolation has finished.
	/// </summary>
	public Queue queue = new Queue();

	private NetworkTransform lastState;

	private NetworkTransform interpolateTo;
	private NetworkTransform interpolateFrom;
	private int interpolationPoint;
	private int maxInterpolationPoints;
	private float interpolationDelta;

	private FPSStorage fpsStorage;

    /// <summary>
    /// Starts at -1 so that the first update carrying any other animation number is queued even if
    /// lastState reports no difference.
    /// </summary>
    private int last_noAn = -1;

    /// <summary>
    /// When set, the next finished interpolation discards the whole queue instead of taking a
    /// target, then clears the flag.
    /// </summary>
    public bool emptyQueue = false;

    private UnicornAnimController UnicornAnCtlr;

    private void Awake()
    {
        // Keeps Update running while the window lacks focus, so queued states keep being consumed.
        Application.runInBackground = true;
        UnicornAnCtlr = GetComponent<UnicornAnimController>();
		StartReceiving();
    }

    public void StartReceiving()
    {
		lastState = new NetworkTransform(gameObject, 2);

		// Requires an object tagged "FPS" with an FPSStorage; otherwise GetComponent is called on
		// null and Awake throws.
		fpsStorage = GameObject.FindWithTag("FPS").GetComponent(typeof(FPSStorage)) as FPSStorage;

		receiveMode = true;
	}

	private void Update()
    {
		if (receiveMode)
        {
			InterpolateTransform();
		}
	}

	private void ReceiveTransform(ISFSObject data)
    {
        if (receiveMode)
        {
            // Any exception while reading or queueing drops the message silently, leaving the
            // queue and last_noAn as they were.
            try
            {
                float x = data.GetFloat("x");
                float y = data.GetFloat("y");
                float z = data.GetFloat("z");

                float rx = data.GetFloat("rx");
                float ry = data.GetFloat("ry");
                float rz = data.GetFloat("rz");
                float rw = data.GetFloat("w");

                int No_An = data.GetInt("An");

                Vector3 position = new Vector3(x, y, z);

                Quaternion rotation = new Quaternion(rx, ry, rz, rw);

               // lastState is reused as a scratch object for the change test; queued states are
               // always new instances.
               lastState.InitFromValues(position, rotation, No_An);

                if (lastState.isDifferent() || last_noAn != No_An)
                {
                    last_noAn = No_An;

                    NetworkTransform newState = new NetworkTransform(gameObject, UnicornAnCtlr.get_no_current_anim_mvnt());
                    newState.InitFromValues(position, rotation, No_An);

                    queue.Enqueue(newState);
                }
            }
            catch (Exception)
            {
            }
        }
	}

	private void InterpolateTransform()
    {
		// Interpolation in progress: advance one frame's worth of t.
		if (interpolationPoint < maxInterpolationPoints)
        {
			interpolationPoint++;
			// t = point × delta; with 12 points and delta 1/12, point 6 gives 0.5. The clamp
			// guards against float rounding going past 1.
			float t = (interpolationPoint * interpolationDelta);

			if (t > 1){
				t = 1;
			}

			transform.position = Vector3.Lerp(interpolateFrom.position, interpolateTo.position, t);
			transform.rotation = Quaternion.Slerp(interpolateFrom.rotation, interpolateTo.rotation, t);
            UnicornAnCtlr.playAnimation_Mvnt_remote(interpolateTo.No_An);
        }
        else
        {
            // Interpolation finished: snap exactly onto the target so rounding never leaves the
            // avatar slightly off.
            if (interpolateTo != null)
            {
                transform.position = interpolateTo.position;
                transform.rotation = interpolateTo.rotation;

                if(UnicornAnCtlr != null)
                {
                    UnicornAnCtlr.playAnimation_Mvnt_remote(interpolateTo.No_An);
                }

            }
			
			if (queue.Count != 0)
			{
                if (!emptyQueue)
				{
                    NetworkTransform newState = queue.Dequeue() as NetworkTransform;
					interpolateTo = newState;
					// Starting point of the Lerp and Slerp for the new target, built from the
					// avatar's gameObject.
					interpolateFrom = new NetworkTransform(gameObject, newState.No_An);
					interpolationPoint = 0;

					// Dependent fps
					float fps = fpsStorage.GetCurrentFPS();

					// Math.Round rounds halves to even: 62.5 fps × 0.2 = 12.5 gives 12 points,
					// delta 1/12. Below 2.5 fps it gives 0, delta becomes infinity, and the next
					// frame snaps straight to the target.
					maxInterpolationPoints = Convert.ToInt32(Math.Round(fps * interpolationPeriod));

					interpolationDelta = 1F / Convert.ToSingle(maxInterpolationPoints);
				}
                else//ne pas traiter la queue
				{
               // Drops every pending state so the avatar stays at the last reached target.
               for (int i = queue.Count; i>0; i--)
                        queue.Dequeue();
                    emptyQueue = false;
				}

			}
			else
			{
				// Null means there is nothing to snap to on the following frames.
				interpolateTo = null;
			}
		}
	}


    /// <summary>
    /// Turning reception off also clears pending states, and both Update and ReceiveTransform stop.
    /// A target taken before that is not reset.
    /// </summary>
    public void activer_reception_TR(bool actif)
    {
        if (!actif)
            queue.Clear();

        receiveMode = actif;

      

    }

}
