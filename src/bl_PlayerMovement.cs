/*
 * Turns a click, Space press or lower-screen touch into a physics jump while the body is nearly
 * still. It also tells the game manager when play starts and ends.
 */
using UnityEngine;

public class bl_PlayerMovement : MonoBehaviour
{

    [SerializeField]
    private Vector3 JumpForce;
    private Rigidbody m_Rigid;
    private Transform m_Transform;
    private Collider m_Collider;
    [HideInInspector] public int JumpCount = 0;
    private bl_GameManager GameManager;
    private bool Death = false;

    void Awake()
    {
        m_Transform = transform;
        m_Rigid = GetComponent<Rigidbody>();
        m_Collider = GetComponent<Collider>();
        GameManager = bl_GameManager.Instance;
        // The collider stays off until the first jump turns it on.
        m_Collider.enabled = false;
    }

    void Update()
    {
        if (m_Rigid == null || bl_Tutorial.isTutorial) { return; }
        InputControl();
    }

    void InputControl()
    {
        // Input is ignored while moving faster than 0.1, so a jump only begins from rest.
        if (m_Rigid.velocity.magnitude > 0.1f) return;
        if (bl_Utils.IsMobile)
        {
            MobileInput();
            return;
        }

        if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Space))
        {
            Jump();
        }
    }

    float nextTouchTime;
    void MobileInput()
    {
        if (Time.time < nextTouchTime) return;

        for (var i = 0; i < Input.touchCount; ++i)
        {
            Touch touch = Input.GetTouch(i);
            if (touch.phase == TouchPhase.Began ||
                 touch.phase == TouchPhase.Stationary ||
                    touch.phase == TouchPhase.Moved)
            {
                // Touch positions count y from the bottom, so only the lower half of the screen
                // triggers a jump.
                float middle = Screen.height / 2;
                if (touch.position.y <= middle)
                {
                    Jump();
                    // Held touches report Stationary or Moved every frame, and this 0.2 second
                    // cooldown keeps them from jumping every frame.
                    nextTouchTime = Time.time + 0.2f;
                    break;
                }
            }
        }
    }

    void Jump()
    {
        if (bl_GameManager.Instance.gameTrulyStarted)
        {
            bl_GameManager.GameStarted = true;
            m_Transform.parent = null;
            m_Collider.enabled = true;
            m_Rigid.isKinematic = false;
            m_Rigid.AddForce(JumpForce);
            JumpCount++;
            // JumpCount is 1 only after the first jump, so OnStartGame runs once.
            if (JumpCount < 2)
            {
                GameManager.OnStartGame();
            }
        }
    }

    private void OnBecameInvisible()
    {
        // The flag makes GameOver run only on the first time the player leaves view.
        if (Death) return;

        GameManager.GameOver();
        Death = true;
    }
}
