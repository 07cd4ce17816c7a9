using UnityEngine;

// A costume as one avatar (genre and hierarchy) wears it: the materials of its lower and upper body.
[System.Serializable]
public class Costume_avatar
{
    public string genre;
    public string hierarchie;
    public Material costume_lower_mat;
    public Material costume_upper_mat;
}
