/*
 * Clicking this object's collider starts the tour on the VisiteGuidee of the assigned object, when
 * it has one.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

public class VisiteGuideeDeclencheur : MonoBehaviour
{
    public GameObject objet_visite_guidee;

    private void OnMouseUp()
    {
        VisiteGuidee vistgui = objet_visite_guidee.GetComponent<VisiteGuidee>();
        if (vistgui)
        {
            vistgui.init_visite_guidee();
        }
    }
}
