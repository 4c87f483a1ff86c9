/*
 * Drives the camera rig forward by lowering its local z at MoveSpeed each frame once
 * bl_GameManager reports the game started, and shakes a separate child camera transform. Shake
 * restarts the ShakeIE coroutine, which jitters that camera's position and rotation for half a
 * second with a fade-out and then snaps it back to the pose captured in Awake.
 */
using System.Collections;
using UnityEngine;

public class bl_CameraMovement : MonoBehaviour
{
    [Header("Settings")]
    public bool CanShake = true;
    public float MoveSpeed = 2f;
    public float ShakeAmount = 0.25f;

    [Header("References")]
    [SerializeField]
    private Transform ShakeCamera = null;

    private Transform m_Transform;

    private Vector3 originalCamPos;
    private Vector3 OriginalCamRot; 
    void Awake()
    {
        m_Transform = transform;
        // The rest pose is captured once here, so ShakeCamera must be assigned in the inspector or
        // Awake throws.
        originalCamPos = ShakeCamera.localPosition;
        OriginalCamRot = ShakeCamera.localEulerAngles;
    }

    void Update()
    {
        if (!bl_GameManager.GameStarted)
            return;

        Move();
    }

    void Move()
    {
        Vector3 position = m_Transform.localPosition;
        position.z -= Time.deltaTime * MoveSpeed;
        m_Transform.localPosition = position;
    }

    public void Shake()
    {
        if (!CanShake)
            return;

        // Stopping by name before starting makes a new shake restart the timer instead of stacking
        // two coroutines on the same camera.
        StopCoroutine("ShakeIE");
        StartCoroutine("ShakeIE");
    }

    public void FinalShake()
    {
        // The larger amount is not restored, so every later Shake also uses 1.5.
        ShakeAmount = 1.5f;
        Shake();
    }

    public IEnumerator ShakeIE()
    {
        var elapsed = 0.0f;
        var duration = 0.5f;
        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            var percentComplete = elapsed / duration;
            // Full strength for the first 75% of the shake, then a linear fade: at percentComplete
            // 0.875, 4*0.875-3 = 0.5 gives damper 0.5, and at 1.0 it reaches 0.
            var damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);  
            // map value to [-1, 1]
            var x = Random.value * 2.0f - 1.0f;
            var y = Random.value * 2.0f - 1.0f;
            x *= ShakeAmount * damper;
            y *= ShakeAmount * damper;
            //Camera position
            ShakeCamera.localPosition 
                    = Vector3.Lerp(ShakeCamera.localPosition, new Vector3(x, y , originalCamPos.z) , Time.deltaTime * 15);
            //Camera rotation
            ShakeCamera.localRotation 
                    = Quaternion.Slerp(ShakeCamera.localRotation, Quaternion.Euler(new Vector3(x * 10, y * 10, OriginalCamRot.z)), Time.deltaTime * 15);
            yield return null;
        }
        // Restores the exact captured pose, since the lerped values never land on it by
        // themselves.
        ShakeCamera.localPosition = originalCamPos;
        ShakeCamera.localEulerAngles = OriginalCamRot;
    }
}
