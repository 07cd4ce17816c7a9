/*
 * Speed settings of one vehicle at one speed step, as Vitesse builds them in its table.
 */
public class Vitesse_vehicule
{
    public string nom_vehicule;
    public string nom_vitesse;
    public float speed;
    public float rotateSpeed;
    public float verticMagnitude;

    public Vitesse_vehicule(string nom_vehicule, string nom_vitesse, float speed, float rotateSpeed, float verticMagnitude)
    {
        this.nom_vehicule = nom_vehicule;
        this.nom_vitesse = nom_vitesse;
        this.speed = speed;
        this.rotateSpeed = rotateSpeed;
        this.verticMagnitude = verticMagnitude;
    }
}
