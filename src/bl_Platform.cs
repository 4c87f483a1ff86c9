/*
 * Controls one moving platform on a bl_PlatformLine. The first read of the Transform property
 * wraps the platform in a new parent object; Move slides that wrapper sideways each frame, while
 * DownEffect bobs the inner platform inside it. When the player lands, EnterDelay parents the
 * player to the platform after 0.1 s, scores the landing by distance from the platform's centre,
 * shows the points, bobs the platform and reports to the score manager and pointer. A Respawn
 * trigger hands the platform back to its line unless the player is on it, and ReInsert gives it a
 * new colour and random width before it moves again.
 */
using System.Collections;
using UnityEngine;

public class bl_Platform : MonoBehaviour
{
    public Color platformColor;

    private Transform m_Transform;
    bl_PlatformLine PlatformLine;
    bl_PlatformManager PlatformManager;
    Vector3 DefaultScale;
    [HideInInspector]
    public bool CanMove;
    bool PlayerInside = false;
    Material m_Mat;
    [HideInInspector]
    public Transform MoveObject;
    private Vector3 defaultPosition;
    private float defaultVertical;
    private Color CurrentColor;
    private bl_ScoreManager ScoreManager;
    private bl_PlatformPointer Pointer;

    void Awake()
    {
        m_Transform = transform;
        DefaultScale = m_Transform.localScale;
        PlatformManager = FindObjectOfType<bl_PlatformManager>();
        // Has to be read while the parent is still the line object, because once the Transform
        // property wraps this platform, transform.parent is the wrapper.
        PlatformLine = transform.parent.GetComponent<bl_PlatformLine>();
        m_Mat = GetComponent<Renderer>().material;
        Pointer = bl_PlatformPointer.Instance;
        ScoreManager = bl_ScoreManager.Instance;
    }
    void Update()
    {
        if (CanMove)
        {
            Move();
        }
    }

    void Move()
    {
        // Moves the wrapper rather than m_Transform, so the sideways slide and DownEffect's
        // vertical bob on the inner object do not overwrite each other.
        Vector3 pos = Transform.localPosition;
        if (PlatformLine.m_Side == PlatformLineSide.Right)
        {      
            pos.x += Time.deltaTime * PlatformLine.MoveSpeed;
        }
        else
        {
            pos.x -= Time.deltaTime * PlatformLine.MoveSpeed;
        }
        Transform.localPosition = pos;
    }

    void OnTriggerEnter(Collider c)
    {
        // The PlayerInside flag stops a second score while the player stays on the platform;
        // OnTriggerExit clears it.
        if (c.transform.tag == "Player" && !PlayerInside)
        {
            PlayerEnter(c.GetComponent<bl_PlayerMovement>());
        }
        else if(c.transform.tag == "Respawn")
        {
            Respawn();
        }
    }

    void OnTriggerExit(Collider c)
    {
        if(c.transform.tag == "Player")
        {
            PlayerInside = false;
        }
    }

    void PlayerEnter(bl_PlayerMovement t)
    {
        // Restarting by name means a second landing within 0.1 s replaces the pending one, so only
        // one parenting and score happen.
        StopCoroutine("EnterDelay");
        StartCoroutine("EnterDelay", t.transform);
    }

    IEnumerator EnterDelay(Transform t)
    {
        yield return new WaitForSeconds(0.1f);
        t.parent = transform;
        // Zeroing local z after parenting lines the player up with the platform's depth axis.
        t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y, 0);
        t.GetComponent<Rigidbody>().velocity = Vector3.zero;
        // The player's place in the same space as this platform's localPosition, so the distance is in units.
        int point = CalculatePointByCenter(m_Transform.localPosition + Vector3.Scale(m_Transform.localScale, t.localPosition));
        bl_UIManager.Instance.SetText(t , point);
        PlayerInside = true;
        StartCoroutine(DownEffect());
        ScoreManager.SetPoint(point);
        Pointer.Pointer(m_Transform, platformColor);
    }

    void Respawn()
    {
        // A platform that is carrying the player is not recycled.
        if (!PlayerInside)
        {
            CanMove = false;
            PlatformLine.ResetPlatform(this);
        }
    }

    public void ReInsert()
    {
        CurrentColor = PlatformManager.GetColor;
        m_Mat.color = CurrentColor;
        // Only the width is random, taken from PlatformSizeRange.x to .y; height and depth keep
        // the scale captured in Awake.
        m_Transform.localScale = new Vector3(Random.Range(PlatformManager.PlatformSizeRange.x, PlatformManager.PlatformSizeRange.y), DefaultScale.y, DefaultScale.z);
        CanMove = true;
    }
    IEnumerator DownEffect()
    {        
        // Sinks from the captured local height to -0.2 at one unit per second, rises back, then
        // snaps to defaultVertical to remove any overshoot.
        while(defaultPosition.y > -0.2f)
        {
            defaultPosition.y -= Time.deltaTime;
            m_Transform.localPosition = defaultPosition;
            yield return null;
        }
        while (defaultPosition.y < defaultVertical) //UP
        {
            defaultPosition.y += Time.deltaTime;
            m_Transform.localPosition = defaultPosition;
            yield return null;
        }
        defaultPosition.y = defaultVertical;
        m_Transform.localPosition = defaultPosition;
    }

    /// <summary>
    /// The check point is lifted to the top face, so only horizontal offset counts. With MaxPoint
    /// 10 and width 4 (half 2), an offset of 1 gives 1*10/2 = 5 and a score of 10-5 = 5; the centre
    /// gives 10, and the edge gives 0, which is clamped to 1.
    /// </summary>
    int CalculatePointByCenter(Vector3 point)
    {
        float MaxPoint = ScoreManager.MaxPoint;
        float y = m_Transform.localPosition.y + m_Transform.localScale.y / 2;
        Vector3 c = new Vector3(m_Transform.localPosition.x, y, m_Transform.localPosition.z);
        point.y = y;
        float score = Vector3.Distance(c, point) * MaxPoint / (m_Transform.localScale.x / 2);
        score = MaxPoint - score;
        return Mathf.RoundToInt(Mathf.Clamp(score, 1, MaxPoint));
    }

    /// <summary>
    /// On first access it creates a "Platform" object at this platform's place and scale, makes it
    /// the parent and records the inner object's local position and height for DownEffect.
    /// </summary>
    public Transform Transform
    {
        get
        {
            if (MoveObject == null)
            {
                if (m_Transform == null)
                    m_Transform = transform;
                MoveObject = new GameObject("Platform").transform;
                MoveObject.parent = m_Transform.parent;
                MoveObject.localPosition = m_Transform.localPosition;
                MoveObject.localScale = m_Transform.localScale;
                m_Transform.parent = MoveObject;
                defaultPosition = m_Transform.localPosition;
                defaultVertical = defaultPosition.y;
            }
            return MoveObject;
        }
    }
}
