/*
 * Shows one inventory entry as a sprite with a translated label, and prefixes "Nx" while the
 * player holds more than one. Mouse hover and release are passed to the parent ItemsMenu as select
 * and confirm. Start fills in the label and then deactivates the object, so the menu must activate
 * it before it can show.
 */
using TMPro;
using UnityEngine;

public class Item : MonoBehaviour
{
	private TextMeshPro buttonText;
	private string itemName;
	private int amount;

	public int ID
	{
		get;
		set;
	}

	public Vector2 TextContainerSize = new Vector2(3, 5);
	
	private SpriteRenderer _renderer;
	
	public Sprite Sprite
	{
		get
		{
			return _renderer.sprite;
		}
		set
		{
			_renderer.sprite = value;
		}
	}

	protected TranslationManager Translation
	{
		// The manager is looked up once through the parent chain and then cached.
		get { return translation ?? (translation = GetComponentInParent<TranslationManager>()); }
	}

	private TranslationManager translation;

	void Awake()
	{
		_renderer = GetComponent<SpriteRenderer>();
	}
	
	private void Start()
	{
		itemName = Translation[gameObject.name];
		buttonText = GetComponentInChildren<TextMeshPro>();
		GetComponentInChildren<TMPro.TextContainer>().size = TextContainerSize;
		buttonText.text = itemName;
		
		// The label copies the sprite's sorting layer and order so that it draws together with the
		// sprite.
		buttonText.GetComponent<Renderer>().sortingLayerID = _renderer.sortingLayerID;
		buttonText.GetComponent<Renderer>().sortingOrder = _renderer.sortingOrder;
		
		gameObject.SetActive(false);
	}

	private void Update()
	{
		// amount starts at 0, so the first Update rewrites the label whenever the stored count is
		// nonzero; a count of 3 gives "3x Name".
		if(amount != Global<PlayerState>.Instance.GetItem(ID))
		{
			amount = Global<PlayerState>.Instance.GetItem(ID);
			if(amount > 1)
				buttonText.text = amount + "x " + itemName;
			else
				buttonText.text = itemName;
		}	
	}
	
	private void OnMouseUp()
	{
		if(!IControl.MouseEnabled)
			return;
		
		var menu = GetComponentInParent<ItemsMenu>();

		// The sound plays only when selection moves to a different entry.
		if(!menu.IsSelected(gameObject))
			GlobalBehaviour<MusicManager>.Instance.PlaySound("confirm");

		menu.Select(gameObject);
		menu.Confirm();
	}

	private void OnMouseEnter()
	{
		if(!IControl.MouseEnabled)
			return;
		
		var menu = GetComponentInParent<ItemsMenu>();

		if(!menu.IsSelected(gameObject))
			GlobalBehaviour<MusicManager>.Instance.PlaySound("cursor");
		
		menu.Select(gameObject);
	}
}
