/*
 * Moves a remote avatar toward the positions and rotations received from the server.
 * ReceiveTransform reads each update, keeps only those that differ from the last state or change
 * the animation number, and queues them. Every frame InterpolateTransform moves the avatar from
 * its pose at the start of a segment to the next queued target over about interpolationPeriod
 * seconds, with the step count derived from the measured frame rate. It then snaps to the target
 * and takes the next entry. The emptyQueue flag and activer_reception_TR let other code throw away
 * pending updates.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Logging;
using Sfs2X.Exceptions;
using UnityEngine.Events;

//////CODE QUI REÇOIT LES MISE A JOUR DE TRANSFORM DES AUTRES AVATARS ET QUI LES MET A JOUR LOCALEMENT AVEC LA METHODE DE SLERP

public class NetworkTransformReceiver : MonoBehaviour
{

    /// <summary>
    /// Duration in seconds of each interpolation segment; at 60 FPS the default 0.2 gives 12 steps.
    /// </summary>
    public float interpolationPeriod = 0.2f;
    public float yAdjust;

    private AvatarAnimController AvAnCtlr;
    private bool receiveMode = false;

    /// <summary>
    /// Reused for each incoming update only to test whether it differs; the entries put in the
    /// queue are separate instances.
    /// </summary>
    private NetworkTransform lastState;
    private NetworkTransform interpolateTo;
    private NetworkTransform interpolateFrom;

    /// <summary>
    /// interpolationPoint counts steps done in the current segment, maxInterpolationPoints is its
    /// total, and interpolationDelta is the fraction of the way added per step.
    /// </summary>
    private int interpolationPoint;
    private int maxInterpolationPoints;
    private float interpolationDelta;

    private FPSStorage fpsStorage;

    //FIFO nécessaire pour stocker toutes les MAJ de transform reçues
    public System.Collections.Queue queue = new System.Collections.Queue();

    //Flag permettant de signaler qu'il faut vider la queue FIFO
    public bool emptyQueue;

    /// <summary>
    /// Starts at -1 so that the first update with any animation number is treated as a change.
    /// </summary>
    private int last_noAn = -1;

    void Awake()
    {
        Application.runInBackground = true;

        AvAnCtlr = this.GetComponent<AvatarAnimController>();

        StartReceiving();
    }


    public void StartReceiving()
    {

        lastState = new NetworkTransform(this.gameObject, 2);

        // Requires an object tagged "FPS" carrying an FPSStorage; its frame rate sets the step
        // count of each segment.
        fpsStorage = GameObject.FindWithTag("FPS").GetComponent(typeof(FPSStorage)) as FPSStorage;

        receiveMode = true;
    }


    void Update()
    {

        if (receiveMode)
        {

            InterpolateTransform();

        }

    }


    /// <summary>
    /// Called by SendMessage from NetworkController; updates are ignored while receiveMode is
    /// false.
    /// </summary>
    void ReceiveTransform(ISFSObject data)
    {

        if (receiveMode)
        {

            try
            {


                float x = data.GetFloat("x");
                float y = data.GetFloat("y");
                float z = data.GetFloat("z");

                float rx = data.GetFloat("rx");
                float ry = data.GetFloat("ry");
                float rz = data.GetFloat("rz");
                // The rotation's w component is read from the key "w", not "rw".
                float rw = data.GetFloat("w");

                int noAn = data.GetInt("An");

                Vector3 position = new Vector3(x, y, z);
                Quaternion rotation = new Quaternion(rx, ry, rz, rw);

                lastState.InitFromValues(position, rotation, noAn);

                // Same-pose updates are still queued when only the animation number changes, so
                // that animation changes reach the avatar.
                if (lastState.isDifferent() || noAn != last_noAn)
                {

                    last_noAn = noAn;

                    NetworkTransform newState = new NetworkTransform(this.gameObject, AvAnCtlr.get_no_current_anim_mvnt());

                    newState.InitFromValues(position, rotation, noAn);

                    queue.Enqueue(newState);
                }

            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
            }
        }
    }


    void InterpolateTransform()
    {

        if (this.interpolationPoint < this.maxInterpolationPoints)
        {

            this.interpolationPoint++;

            // Example: with 12 steps, t goes 1/12, 2/12, up to 12/12 = 1; the clamp guards against
            // rounding just past 1.
            float t = this.interpolationPoint * this.interpolationDelta;
            if (t > 1)
            {

                t = 1;
            }

            this.transform.position = Vector3.Lerp(this.interpolateFrom.position, this.interpolateTo.position, t);
            this.transform.rotation = Quaternion.Slerp(this.interpolateFrom.rotation, this.interpolateTo.rotation, t);

            // The target's animation number is reapplied on every step of the segment.
            AvAnCtlr.playAnimation_Mvnt_remote(interpolateTo.No_An);


        }
        else
        {

            //Fin de l'interpolation : on place l'avatar sur la cible
            if (this.interpolateTo != null)
            {
                this.transform.position = this.interpolateTo.position;
                this.transform.rotation = this.interpolateTo.rotation;

                if (AvAnCtlr != null)
                {
                    AvAnCtlr.playAnimation_Mvnt_remote(interpolateTo.No_An);
                }
            }


            // The snap above runs first, so each new segment starts exactly at the previous
            // target.
            if (this.queue.Count != 0)
            {

                if (!emptyQueue)
                {

                    NetworkTransform newInterpolateTo = this.queue.Dequeue() as NetworkTransform;
                    this.interpolateTo = newInterpolateTo;

                    // The start pose is a new NetworkTransform built from this gameObject, using
                    // the target's animation number.
                    this.interpolateFrom = new NetworkTransform(this.gameObject, newInterpolateTo.No_An);

                    this.interpolationPoint = 0;

                    float fps = fpsStorage.GetCurrentFPS();

                    // Example: 45 FPS times 0.2 gives 9 steps and a delta of 1/9; if the product
                    // rounds to 0, no steps run and the next frame snaps straight to the target.
                    this.maxInterpolationPoints = System.Convert.ToInt32(Math.Round(fps * interpolationPeriod));
                    this.interpolationDelta = 1.0f / System.Convert.ToSingle(maxInterpolationPoints);

                }
                else
                {

                    //On vide toute la queue FIFO d'update de transform

                    for (int i = this.queue.Count; i > 0; i--)
                    {

                        // Drains every pending update; no new target is taken in this frame.
                        this.queue.Dequeue();
                    }

                    emptyQueue = false;//On remet à faux, la prochaine fois queue.Count sera à 0 forcément à cause du if précédent

                }

            }
            else
            {
                // With nothing queued the target is cleared, so later frames stop snapping until a
                // new update arrives.
                this.interpolateTo = null;
            }
        }
    }

    public void activer_reception_TR(bool actif)
    {

        // Pending updates are discarded so that stale poses do not replay when reception is turned
        // back on.
        if (!actif)
        {//Si on coupe la réception de TR, on s'assure de vider la FIFO des messages de transforms reçus auparavant

            queue.Clear();
        }

        receiveMode = actif;

    }

}
