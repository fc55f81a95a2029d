/*
 * Moves a tap marker to each new player destination and plays its Tap animation, except while the
 * interpreter is idling. It subscribes to the player's destination event at Start and again on
 * every active-scene change.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class TouchHandler : MonoBehaviour
{
    private Animator animator;
    
    private PlayerController _agent;

    private PlayerController Agent {
        get {
            // The player is found once and cached. A destroyed player compares equal to null under
            // Unity's overloaded operator, which triggers a new search.
            if (_agent == null)
            {
                _agent = FindObjectOfType<PlayerController>();
            }
            return _agent;
        }
    }

    // Use this for initialization
    void Start()
    {
        animator = GetComponent<Animator>();
        if (Agent != null)
        {
            Agent.OnPlayerChangeDestination += OnChangeDestination;
        }
        SceneManager.activeSceneChanged += SceneChanged;
    }

    private void SceneChanged(Scene from, Scene to)
    {
        if (Agent != null)
        {
            Agent.OnPlayerChangeDestination += OnChangeDestination;
        }
    }

    private void OnDestroy()
    {
        SceneManager.activeSceneChanged -= SceneChanged;
        if (Agent != null)
        {
            Agent.OnPlayerChangeDestination -= OnChangeDestination;
        }
    }

    private void OnChangeDestination(Vector2 position)
    {
        if (!Interpreter.Instance.Idling)
        {
            transform.position = position;
            animator.SetTrigger("Tap");
        }
    }
}
