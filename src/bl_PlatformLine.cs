using UnityEngine;
using System.Collections.Generic;

public class bl_PlatformLine : MonoBehaviour
{
    //Reference
    [HideInInspector] public PlatformLineSide m_Side = PlatformLineSide.Right;
    private bl_PlatformManager PlatformManager;
    private List<bl_Platform> m_Platforms = new List<bl_Platform>();

    //Platform Movement
    [Range(1, 25)] public float MoveSpeed;

    //Platform Player Inside, if some platform of the line the player is inside, then the platform never lost player dead zone
    //when inside.
    private bool m_PlayerInside;

    void Awake()
    {
        // Awake only finds the manager; its m_Side is read later in Start, after every Awake has
        // run, so the manager's OrderLines has already set it.
        PlatformManager = FindObjectOfType<bl_PlatformManager>();

        // Passing true also collects inactive child platforms.
        m_Platforms.AddRange(transform.GetComponentsInChildren<bl_Platform>(true));
    }

    void Start()
    {
        OrderPlatforms();
    }

    void OnTriggerEnter(Collider c)
    {
        if (c.transform.tag == "Respawn")
        {
            // A line touching a "Respawn"-tagged trigger is handed back to the manager to be moved
            // ahead.
            PlatformManager.ResetLine(this);
        }
    }
    /// <summary>
    /// Calculate position distance of the platforms
    /// </summary>
    public void OrderPlatforms()
    {
        // Right lines start at range.x and step forward, left lines start at range.y and step
        // back. With -7..7 and 1.7: -7, -5.3, -3.6…
        float platformPosition = m_Side == PlatformLineSide.Right ? PlatformManager.PlatformLineRange.x : PlatformManager.PlatformLineRange.y;

        for (int i = 0; i < m_Platforms.Count; i++)
        {
            m_Platforms[i].Transform.localPosition = new Vector3(platformPosition, 0, 0);
            if (m_Side == PlatformLineSide.Right)
            {
                platformPosition += PlatformManager.PlatformSpace;
            }
            else
            {
                platformPosition -= PlatformManager.PlatformSpace;
            }

            m_Platforms[i].ReInsert();
        }
    }

    /// <summary>
    /// Reset platform position when go outside from dead zone
    /// </summary>
    /// <param name="p"></param>
    public void ResetPlatform(bl_Platform p)
    {
        // Puts the platform at the same starting edge that OrderPlatforms gives the first slot of
        // this side.
        if (m_Side == PlatformLineSide.Right)
        {
            p.Transform.localPosition = new Vector3(PlatformManager.PlatformLineRange.x, 0, 0);
        }
        else
        {
            p.Transform.localPosition = new Vector3(PlatformManager.PlatformLineRange.y, 0, 0);
        }

        p.ReInsert();
    }

    #region Getters

    public bool PlayerInside
    {
        get { return m_PlayerInside; }
        set { m_PlayerInside = value; }
    }
    #endregion
}
