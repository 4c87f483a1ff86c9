using UnityEngine;
using System.Collections.Generic;

public class bl_PlatformManager : MonoBehaviour
{
    //Controls the minimum and maximum size of the platforms.
    public Vector2 PlatformSizeRange = new Vector2(0.7f, 1.5f);

    //distance limits of the platforms in the lines
    public Vector2 PlatformLineRange = new Vector2(-7, 7);

    //The distance between platform in the lines.
    public float PlatformSpace = 1.7f;

    //Config the platforms palette colors.
    [SerializeField]
    private Color[] ColorPalette = null;
    /// <summary>
    /// The int overload excludes the upper bound, so every palette entry can be picked.
    /// </summary>
    public Color GetColor { get { return ColorPalette[Random.Range(0, ColorPalette.Length)]; } }

    //Reference
    private List<bl_PlatformLine> m_PlatformsLines = new List<bl_PlatformLine>();

    /// <summary>
    /// When a platfom go outside the dead zone this manager will reset their position
    /// </summary>
    /// <param name="t"></param>
    public void ResetLine(bl_PlatformLine t)
    {
        // Only z changes; the line continues the spacing after the last placed line, keeping x and
        // y.
        DefaultPositionLine = t.transform.localPosition;
        t.transform.localPosition = new Vector3(DefaultPositionLine.x, DefaultPositionLine.y, LastLinePosition);

        // The side toggle is shared with OrderLines, so recycled lines keep alternating.
        t.m_Side = isSideLeft ? PlatformLineSide.Left : PlatformLineSide.Right;
        isSideLeft = !isSideLeft;
        LastLinePosition -= 3.5f;
        t.OrderPlatforms();
    }

    void Awake()
    {
        m_PlatformsLines.AddRange(FindObjectsOfType<bl_PlatformLine>());
        // Runs in Awake so each line has its side before its own Start orders platforms.
        OrderLines();
    }

    /// <summary>
    /// Calculate the distance between each platform line
    /// </summary>
    private Vector3 DefaultPositionLine;
    private float LastLinePosition;
    private bool isSideLeft;
    void OrderLines()
    {
        // First line at z 0.75, then every 3.5 lower: 0.75, -2.75, -6.25…
        LastLinePosition = 0.75f;
        for (int i = 0; i < m_PlatformsLines.Count; i++)
        {
            DefaultPositionLine = m_PlatformsLines[i].transform.localPosition;
            m_PlatformsLines[i].transform.localPosition = new Vector3(DefaultPositionLine.x, DefaultPositionLine.y, LastLinePosition);
            m_PlatformsLines[i].m_Side = isSideLeft ? PlatformLineSide.Left : PlatformLineSide.Right;
            isSideLeft = !isSideLeft;
            LastLinePosition -= 3.5f;
        }
    }
}
