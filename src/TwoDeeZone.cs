/*
 * Pulls the player, and any Enemy-tagged object in or touching this zone, toward pos on each axis
 * whose Magnet flag is set, so movement stays near a line or plane through pos. Each contact step
 * moves the object Force of the way along each enabled axis.
 */
using UnityEngine;

public class TwoDeeZone : MonoBehaviour
{
    public Transform pos;
    public bool MagnetX, MagnetY, MagnetZ;
    public Transform Player;
    public float Force = 0.01f;

    //############################################
    void MagnetPlayer()
    {
        //Backup
        Vector3 backup = new Vector3(Player.position.x, Player.position.y, Player.position.z);
        //Vectors
        Vector3 vectorX = new Vector3(pos.position.x, Player.position.y, Player.position.z);//X-Line
        Vector3 vectorY = new Vector3(Player.position.x, pos.position.y, Player.position.z);//Y-Line
        Vector3 vectorZ = new Vector3(Player.position.x,Player.position.y, pos.position.z);//Z-Line

        if (MagnetX == true)
        {
            Player.position = Vector3.Lerp(Player.position, vectorX, Force);
        }
        if (MagnetY == true)
        {
            // Each axis changes only its own coordinate: X through a direct Lerp, Y and Z as an
            // offset from the backup. With Force 0.01, an object 2 units off on Y moves 0.02 per
            // call.
            Player.position += Vector3.Lerp(backup, vectorY, Force) - backup;
        }
        if (MagnetZ == true)
        {
            Player.position += Vector3.Lerp(backup, vectorZ, Force) - backup;
        }
        
    }//Magnet Player

    void Magnet (Transform obj)
    {
        //Backup
        Vector3 backup = new Vector3(obj.position.x, obj.position.y, obj.position.z);
        //Vectors
        Vector3 vectorX = new Vector3(pos.position.x, obj.position.y, obj.position.z);//X-Line
        Vector3 vectorY = new Vector3(obj.position.x, pos.position.y, obj.position.z);//Y-Line
        Vector3 vectorZ = new Vector3(obj.position.x, obj.position.y, pos.position.z);//Z-Line

        if (MagnetX == true)
        {
            obj.position = Vector3.Lerp(obj.position, vectorX, Force);
        }
        if (MagnetY == true)
        {
            obj.position += Vector3.Lerp(backup, vectorY, Force) - backup;
        }
        if (MagnetZ == true)
        {
            obj.position += Vector3.Lerp(backup, vectorZ, Force) - backup;
        }

    }//Magnet

    public void OnTriggerStay(Collider col)
    {
        if(col.tag == "Player")
        {
            MagnetPlayer();
        }
        if (col.tag == "Enemy")
        {
            // Uses the root, so the whole enemy hierarchy moves, not just the child that holds the
            // collider.
            Magnet(col.transform.root);
        }
    }
	public void OnCollisionStay(Collision col)
	{
	    if(col.transform.tag == "Player")
        {
            MagnetPlayer();
        }
        if (col.transform.tag == "Enemy")
        {
            Magnet(col.transform.root);
		}	
	}
}//Code ends here
