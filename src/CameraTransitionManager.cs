/*
 * Switches the main camera to a new player. The main camera slides away while SecondCamera,
 * already following the new player, slides in. TransitionTo queues requests, and Update takes one
 * only when no transition is running. With no current player it snaps straight to the new one;
 * otherwise it grows m_transition to 1 and then hands the player to the main camera.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraTransitionManager : MonoBehaviour
{
    public Camera SecondCamera;
    public Transform Player;
    public Transform NextPlayer;
    public float TransitionSpeed; // Tweak this value to change the speed of the transition

    public bool VerticalTransition;

    private float m_transition; // Controls the lerping between cameras

    private Queue<Transform> m_queue;

    void Start()
    {
        m_queue = new Queue<Transform>();
    }

    void Update()
    {
        if (null == Player)
        {
            Player = GetComponent<BlockCameraController>().Player;
        }

        // A dequeued player equal to the current one is dropped with no transition.
        if (null == NextPlayer && m_queue.Count > 0)
        {
            Transform p = m_queue.Dequeue();
            if (null == Player)
            {
                SetMainCamera(p);
            }
            else if (p != Player)
            {
                StartTransition(p);
            }
        }
        else if (null == NextPlayer)
        {
            // With nothing queued or running, the second camera is detached and disabled.
            SecondCamera.GetComponent<BlockCameraController>().Player = null;
            SecondCamera.enabled = false;
        }
        else if (NextPlayer != null)
        {
            SetCameraRect();
            m_transition += Time.deltaTime * TransitionSpeed; // Moves the value of the camera rect between 0 and 1

            // A speed of zero completes the transition in the same frame.
            if (TransitionSpeed == 0)
            {
                m_transition = 1.0f;
            }

            if (m_transition >= 1)
                SetMainCamera(NextPlayer);
        }
    }

    private void SetCameraRect()
    {
        if (VerticalTransition)
        { 
            GetComponent<CameraRatioEnforcer>().Offset = new Vector2(0, m_transition);
            // The second camera stays one full screen behind; e.g. at m_transition 0.25 the
            // offsets are 0.25 and -0.75.
            SecondCamera.GetComponent<CameraRatioEnforcer>().Offset = new Vector2(0, m_transition - 1);
        }
        else
        {
            GetComponent<CameraRatioEnforcer>().Offset = new Vector2(m_transition, 0);
            SecondCamera.GetComponent<CameraRatioEnforcer>().Offset = new Vector2(m_transition - 1, 0);
        }
    }

    private void SetMainCamera(Transform player)
    {
        Player = player;
        NextPlayer = null;
        GetComponent<CameraRatioEnforcer>().Offset = new Vector2(0, 0);
        GetComponent<BlockCameraController>().Player = Player;
    }

    private void StartTransition(Transform nextPlayer)
    {
        m_transition = 0;
        NextPlayer = nextPlayer;
        SecondCamera.GetComponent<BlockCameraController>().Player = nextPlayer;
        SecondCamera.enabled = true;
        SetCameraRect();
    }

    public void TransitionTo(Transform player)
    {
        // Only the current player is filtered, so repeated requests can sit in the queue.
        if (Player != player)
            m_queue.Enqueue(player);
    }
}
