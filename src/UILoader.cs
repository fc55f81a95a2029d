using UnityEngine;
	
public class UILoader : MonoBehaviour 
{
	public GameObject Messages;
	public GameObject Menu;
	public GameObject Icons;
	public bool ShowInEditMode;
	
	/// <summary>
	/// In edit mode this keeps a "UI" object present or absent to match ShowInEditMode while the
	/// scene view redraws.
	/// </summary>
	private void OnDrawGizmos()
	{
		if(Application.isPlaying) return;

		var instantiated = GameObject.Find("UI");

		if(!instantiated && ShowInEditMode)
			InstantiateObjects();
		else if(instantiated && !ShowInEditMode)
			DestroyImmediate(instantiated);
	}

	private void Awake()
	{
		// Only one "UI" root is created; a found one (kept from an earlier scene, or saved with the
		// scene in edit mode, where it could not be kept) is kept across loads.
		var instantiated = GameObject.Find("UI");
		if(instantiated == null)
			InstantiateObjects();
		else
			DontDestroyOnLoad(instantiated);
	}

	void InstantiateObjects()
	{
		var ui = new GameObject("UI");

		CreateGameObject(Messages, ui.transform);
		CreateGameObject(Menu, ui.transform);
		CreateGameObject(Icons, ui.transform);

		DontDestroyOnLoad(ui);
	}
	

	private GameObject CreateGameObject(GameObject prefab, Transform parent)
	{
		var instance = Instantiate(prefab);

		// Strips the "(Clone)" suffix Unity appends, so the instance keeps the prefab name and can
		// be found by it.
		instance.name = instance.name.Substring(0, instance.name.IndexOf("("));
		instance.transform.parent = parent;

		return instance;
	}
}
