/*
 * Reads the device resolution in Awake, keeps height divided by width as Bili, and in Start picks
 * one of three layout presets from that ratio. Plan_2 and Plan_3 move the two left and two right
 * light transforms to mirrored x positions, and rescale the player, its back light and the
 * obstacle spawn root. The 1.7 to 1.8 band runs Plan_1, which changes nothing, and ratios outside
 * all three bands keep the scene as placed.
 */
using UnityEngine;

public class AdaptScreen : MonoBehaviour
{
    
    private static AdaptScreen instance;
    private float Width;
    private float Height;
    private float Bili;

    public static AdaptScreen Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AdaptScreen();
            }
            return instance;
        }
    }

    public Transform Player;
    public Transform Player_BackLight;
    public Transform ObstacleSpwan;
    public Transform[] Left_Light;
    public Transform[] Right_Light;

    void Awake()
    {
        instance = this;
        
        Width = Screen.currentResolution.width;
        Height = Screen.currentResolution.height;
        // Height over width: a 1080 by 2340 screen gives about 2.17, which falls in the Plan_3
        // band.
        Bili = Height / Width;
        Debug.Log(Bili);
    }

    void Start()
    {
        AdaptSolution();       
    }

    private void AdaptSolution()
    {
        if(Bili>1.7f && Bili<1.8f)
        {
            Plan_1();
        }
        // Only an exact 2.0 matches here, as with a 1080 by 2160 screen.
        if(Bili==2)
        {
            Plan_2();
        }
        if(Bili>2.1f && Bili<2.2f)
        {
            Plan_3();
        }
    }

    private void Plan_1()
    {

    }

    private void Plan_2()
    {
        // Left_Light and Right_Light each need at least two entries. Both pairs sit at y 9.4 with
        // x mirrored, +4.1 on the left and -4.1 on the right.
        Left_Light[0].localPosition = new Vector3(4.1f, 9.4f, 0);
        Left_Light[1].localPosition = new Vector3(4.1f, 9.4f, 0);
        Right_Light[0].localPosition = new Vector3(-4.1f, 9.4f, 0);
        Right_Light[1].localPosition = new Vector3(-4.1f, 9.4f, 0);
        Player.localScale = new Vector3(0.15f, 0.25f, 0.25f);
        Player_BackLight.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        ObstacleSpwan.localScale = new Vector3(0.9f, 0.9f, 0.9f);
    }

    private void Plan_3()
    {
        // Taller ratios pull the lights inward to ±3.75 and shrink the spawn root to 0.82 instead
        // of 0.9.
        Left_Light[0].localPosition = new Vector3(3.75f, 9.4f, 0);
        Left_Light[1].localPosition = new Vector3(3.75f, 9.4f, 0);
        Right_Light[0].localPosition = new Vector3(-3.75f, 9.4f, 0);
        Right_Light[1].localPosition = new Vector3(-3.75f, 9.4f, 0);
        Player.localScale = new Vector3(0.15f, 0.25f, 0.25f);
        Player_BackLight.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        ObstacleSpwan.localScale = new Vector3(0.82f, 0.82f, 0.82f);
    }
}
