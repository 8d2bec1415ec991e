using UnityEngine;

/// <summary>
/// Shows the chosen character model (bunny with or without vehicle) under the menus' 3D
/// "Characters" object, loading it from Resources "Characters/" by model name.
/// </summary>
public class MenuModelChanger : MonoBehaviour
{
	public static MenuModelChanger Instance;

	/// <summary>
	/// The model and skin being previewed in the shop; a purchase equips them.
	/// </summary>
	public CharacterModels currentModel;
	public BunnyBodyDecals currentSkin;

	GameObject model;

	/// <summary>
	/// Replaces the shown model, keeping whether it was visible, and applies the bunny's look to
	/// the new one.
	/// </summary>
	public void LoadCharacterModel(CharacterModels p_model)
	{
		bool visible = true;
		if (model != null)
		{
			visible = model.activeSelf;
			// Deactivated at once so that a look-up by tag no longer finds it before it is destroyed.
			model.SetActive(false);
			Destroy(model);
		}

		Object prefab = Resources.Load("Characters/" + p_model);
		if (prefab == null)
		{
			Debug.LogError("MenuModelChanger: no model Characters/" + p_model);
			model = null;
			return;
		}

		model = Instantiate(prefab) as GameObject;
		model.name = p_model.ToString();
		Vector3 scale = model.transform.localScale;
		model.transform.parent = transform;
		model.transform.localScale = scale;
		model.transform.localPosition = Vector3.zero;
		model.transform.localRotation = Quaternion.identity;
		model.SetActive(visible);

		BunnyModification.Instance.SetBunnyAppearence();
	}
}
