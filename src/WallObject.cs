/*
 * Spawns the WallObject prefab from Resources at a given position, rotation and scale. Closing the
 * wall enables its NavMeshObstacle and plays the close animation, and opening disables the
 * obstacle. The first trigger entry closes the wall and disables _col.
 */
using UnityEngine;

public class WallObject : MonoBehaviour {

    public NavMeshObstacle Obstacle;
    public Collider _col;

    public static WallObject CreateWallObject(Vector3 CreatePos, Vector3 CreateRot, Vector3 scale)
    {
        GameObject obj = Instantiate(Resources.Load("Props/WallObject")) as GameObject;
        obj.transform.position = CreatePos;
        obj.transform.rotation = Quaternion.Euler(CreateRot);
        obj.transform.localScale = scale;

        return obj.GetComponent<WallObject>();
    }

    void Start()
    {
        // The obstacle starts disabled, so the wall does not block navigation until Close runs.
        Obstacle.enabled = false;
    }

	public void Open()
	{
        Obstacle.enabled = false;
        animation.Play("Prop_Wall_Open");
	}

    public void Close()
    {
        Obstacle.enabled = true;

        animation.Play("Prop_Wall_Close");
    }

    void OnTriggerEnter(Collider col)
    {
        Close();
        _col.enabled = false;
    }

}
