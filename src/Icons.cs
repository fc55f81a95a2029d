/*
 * Floats an animated icon over a subject object chosen by the Interpreter's IconID and
 * IconSubject, and moves it with that object each frame. Update polls the interpreter: while it
 * idles the icon is hidden, and otherwise any change of id or subject fades the sprite in, looks
 * the subject up again and switches the animator state. Clicking the icon makes the subject's
 * CharacterMouseTrigger the current one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class Icons : SingletonBehaviour<Icons>
{
	private int icon;
	private string subjectName;
	private GameObject subject;
	
	private SpriteRenderer spriteRenderer;
	private Animator animator;

	private Vector3 offset;

	public override void Awake()
	{
		base.Awake();
		spriteRenderer = GetComponentInChildren<SpriteRenderer>();
		// The icon starts fully transparent, and the iTween fade in Update brings it back up.
		spriteRenderer.material.color = new Color(1, 1, 1, 0);
		animator = GetComponentInChildren<Animator>();

		SceneManager.activeSceneChanged += SceneChanged;
	}

	private void SceneChanged(Scene from, Scene to)
	{
		// A scene change hides the icon again until the next id or subject change fades it in.
		spriteRenderer.material.color = new Color(1, 1, 1, 0);
	}

	private void OnDestroy()
	{
		SceneManager.activeSceneChanged -= SceneChanged;
	}

	private void Start()
	{
		icon = 0;
		subjectName = null;
		subject = Globals.PlayerSprite;
	}
	
	private void Update()
	{
		if(Global<Interpreter>.Instance.Idling)
		{
			SetIconId(0);
			spriteRenderer.material.color = new Color(1, 1, 1, 0);
			return;
		}

		// Both values are compared with the last applied ones, so the fade and the lookup run once
		// per change rather than every frame.
		if(icon != IconID || subjectName != IconSubject)
		{
			iTween.FadeTo(gameObject, 1, 0.1f);
			subjectName = IconSubject;
			RefreshSubject();
			SetIconId(IconID);
		}
		
		if(subject != null)
			transform.position = subject.transform.position + offset;
	}

	void SetIconId(int id)
	{
		// Id 0 means no icon: the renderer is switched off, while the animator still receives
		// state 0.
		spriteRenderer.enabled = id != 0;
		animator.SetInteger("state", id);
		icon = id;
	}
	
	void OnMouseDown()
	{
		if(Global<Interpreter>.Instance.Idling)
			return;
		
		if(subject != null)
		{
			var mouseTrigger = subject.GetComponentInChildren<CharacterMouseTrigger>();

			if(mouseTrigger != null)
				CharacterMouseTrigger.current = mouseTrigger;
		}
	}

	void RefreshSubject()
	{	
		if(subjectName == null)
		{
			subject = Globals.PlayerSprite;

			if(subject != null)
				offset = Vector3.up * subject.GetComponent<Renderer>().bounds.size.x / 2;
		}
		else
		{
			// If no object has this name, subject stays null and Update stops moving the icon.
			subject = GameObject.Find(subjectName);

			if(subject)
			{			
				var mouseTrigger = subject.GetComponent<MouseTrigger>();
				
				offset = mouseTrigger != null ? mouseTrigger.cursorPosition : new Vector2();
			}
		}
	}

	private static int IconID
	{
		get{ return Global<Interpreter>.Instance.IconID; }
	}

	private static string IconSubject
	{
		get{ return Global<Interpreter>.Instance.IconSubject; }
	}
}
