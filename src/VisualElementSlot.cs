/*
 * Manages one car body slot whose part is shown on several locator transforms at once. SetElement
 * starts an asset bundle load for the part's geometry and, when a texture name is given, a
 * separate texture load. Each load callback stores its result and calls UpdateView, which builds
 * the copies only when three things hold: geometry is present, the texture is present or none was
 * named, and a load is still marked in progress. The owner is told when a download starts, when a
 * running load is cancelled and when the part has been built.
 */
using System;
using UnityEngine;

public class VisualElementSlot
{
	/// <summary>
	/// partAsset has one entry per locator given here and is never resized, so locator and
	/// forceParents arrays passed later must be at least this long.
	/// </summary>
	public VisualElementSlot(Transform[] slotTransform, CarVisualPartsCustomization owner, BodySlotType slotType)
	{
		this.slotTransform = slotTransform;
		this.owner = owner;
		this.slotType = slotType;
		this.partAsset = new GameObject[slotTransform.Length];
	}

	public void SetTransformLocators(Transform[] newSlotTransform)
	{
		this.slotTransform = newSlotTransform;
	}

	public void SetForceParents(Transform[] parents)
	{
		this.forceParents = parents;
	}

	public GameObject[] GetPartAssets()
	{
		return this.partAsset;
	}

	public void SetElement(string prefabName, string textureName, BodyMaterialType material_1, BodyMaterialType material_2)
	{
		// A repeated name returns early whether that part is already built or still loading.
		if (prefabName == this.currentPrefabName)
		{
			VisualElementSlot.Log("Trying to load element '" + prefabName + "' that already installed or in progress");
			return;
		}
		this.isSlotLoadingElement = true;
		VisualElementSlot.Log(prefabName + " SetSlotDownloading");
		// The owner hears of the new download before the old one is cancelled, and
		// CancelCurrentLoading still sees the previous currentPrefabName, so SetSlotCleared
		// reports the old part, not the new one.
		this.owner.SetSlotDownloading(prefabName, this.slotType);
		this.CancelCurrentLoading();
		this.currentPrefabName = prefabName;
		this.textureName = textureName;
		this.material_1 = material_1;
		this.material_2 = material_2;
		// Clearing the cached results makes UpdateView wait for this request's callbacks instead
		// of mixing in the previous part's geometry or texture.
		this.geometryPrefab = null;
		this.texture = null;
		AssetBundleElementToLoad element = new AssetBundleElementToLoad(prefabName, new Action<UnityEngine.Object>(this.OnGeometryReady));
		this.geometryLoader = Global.AssetBundleManager.LoadAssetElement(element);
		// With an empty texture name no texture load starts, and UpdateView takes the empty name
		// to mean that no texture is needed.
		if (textureName != string.Empty)
		{
			TextureToLoad textureData = new TextureToLoad(textureName, new Action<UnityEngine.Object>(this.OnTextureReady));
			this.textureLoader = Global.AssetBundleManager.LoadTexture(textureData);
		}
	}

	public void SetMaterials(UnityEngine.Material bodyMat, UnityEngine.Material textMat)
	{
		this.bodyMaterial = bodyMat;
		this.textMaterial = textMat;
	}

	/// <summary>
	/// Resetting the name lets a later SetElement load the same prefab again. A load still running
	/// is cancelled first, so its callbacks build nothing on the cleared slot.
	/// </summary>
	public void ClearElement()
	{
		this.CancelCurrentLoading();
		this.isSlotLoadingElement = false;
		this.DeleteAssets();
		this.currentPrefabName = null;
		this.textureName = null;
		VisualElementSlot.Log("Slot successfully cleared");
	}

	public bool IsSlotLoadingPartNow()
	{
		return this.isSlotLoadingElement;
	}

	public string GetCurrentPrefabName()
	{
		return this.currentPrefabName;
	}

	private void DeleteAssets()
	{
		for (int i = 0; i < this.partAsset.Length; i++)
		{
			if (this.partAsset[i] != null)
			{
				UnityEngine.Object.Destroy(this.partAsset[i]);
				this.partAsset[i] = null;
			}
		}
	}

	private void CancelCurrentLoading()
	{
		bool isCancelled = false;
		// Only loaders that are still running are cancelled, and the owner gets a single
		// SetSlotCleared call even when both loads are stopped.
		if (this.textureLoader != null && this.textureLoader.IsLoadingNow())
		{
			this.textureLoader.CancelLoad(new Action<UnityEngine.Object>(this.OnTextureReady));
			this.textureLoader = null;
			isCancelled = true;
		}
		if (this.geometryLoader != null && this.geometryLoader.IsLoadingNow())
		{
			this.geometryLoader.CancelLoad(new Action<UnityEngine.Object>(this.OnGeometryReady));
			this.geometryLoader = null;
			isCancelled = true;
		}
		if (isCancelled)
		{
			VisualElementSlot.Log(this.currentPrefabName + " was cancelled");
			this.owner.SetSlotCleared(this.currentPrefabName, this.slotType);
		}
	}

	private void OnTextureReady(UnityEngine.Object txtObj)
	{
		VisualElementSlot.Log("OnTextureReady: " + this.currentPrefabName);
		// The as cast leaves texture null for any non-Texture result, so UpdateView keeps waiting.
		this.texture = txtObj as Texture;
		this.UpdateView();
		this.textureLoader = null;
	}

	private void OnGeometryReady(UnityEngine.Object newPartAsset)
	{
		VisualElementSlot.Log("OnGeometryReady: " + this.currentPrefabName);
		// The direct cast throws if the loaded object is not a GameObject.
		this.geometryPrefab = (GameObject)newPartAsset;
		this.UpdateView();
		this.geometryLoader = null;
	}

	private void UpdateView()
	{
		VisualElementSlot.Log("UpdateView for " + this.currentPrefabName + ": geometry - " + (this.geometryPrefab != null) + ". Texture - " + (this.texture != null) + ". Texture name" + this.textureName + ". isSlotLoadingElement = " + this.isSlotLoadingElement);
		// When a texture is named, the geometry callback alone builds nothing, and the texture
		// callback then completes the build. After ClearElement or a finished build,
		// isSlotLoadingElement is false, so late callbacks build nothing.
		if (this.geometryPrefab != null && (this.texture != null || this.textureName == string.Empty) && this.isSlotLoadingElement)
		{
			// Old copies are destroyed first. Then one copy of the prefab goes under each locator,
			// with its local pose reset to the locator's origin.
			this.DeleteAssets();
			for (int i = 0; i < this.partAsset.Length; i++)
			{
				this.partAsset[i] = (UnityEngine.Object.Instantiate(this.geometryPrefab) as GameObject);
				this.partAsset[i].transform.parent = this.slotTransform[i];
				this.partAsset[i].transform.localPosition = Vector3.zero;
				this.partAsset[i].transform.localScale = Vector3.one;
				this.partAsset[i].transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
				// Visibility follows the nearest CarVisibleSwitcher on the locator or its parents,
				// so one must exist there.
				this.partAsset[i].renderer.enabled = this.slotTransform[i].gameObject.GetComponentInParent<CarVisibleSwitcher>().Visible;
				this.partAsset[i].layer = 9;
				this.partAsset[i].renderer.useLightProbes = true;
				// Reparenting happens after the local pose is set, and assigning transform.parent
				// keeps the world pose, so the copy stays where the locator placed it.
				if (this.forceParents != null)
				{
					this.partAsset[i].transform.parent = this.forceParents[i];
				}
				this.AssignMaterialsToCar();
			}
			// The flag is cleared only after every copy is built, so a further UpdateView call
			// does not rebuild.
			this.isSlotLoadingElement = false;
			VisualElementSlot.Log(this.currentPrefabName + " SetSlotLoaded");
			this.owner.SetSlotLoaded(this.currentPrefabName, this.slotType);
		}
	}

	private void AssignMaterialsToCar()
	{
		for (int i = 0; i < this.partAsset.Length; i++)
		{
			if (this.partAsset[i] != null)
			{
				// The array matches the renderer's material count. Entry 0 gets material_1, entry
				// 1 gets material_2 when present, and any further entries stay null, so the
				// renderer needs at least one material.
				Material[] materials = new Material[this.partAsset[i].renderer.sharedMaterials.Length];
				materials[0] = this.GetMaterial(this.material_1);
				if (materials.Length > 1)
				{
					materials[1] = this.GetMaterial(this.material_2);
				}
				this.partAsset[i].renderer.sharedMaterials = materials;
			}
		}
	}

	private Material GetMaterial(BodyMaterialType matType)
	{
		// MATERIAL uses the body material from SetMaterials, TEXTURE asks the owner for a material
		// built from the loaded texture, and any other type gives null.
		switch (matType)
		{
		case BodyMaterialType.MATERIAL:
			return this.bodyMaterial;
		case BodyMaterialType.TEXTURE:
			return this.owner.GetPartMaterial(this.texture);
		default:
			return null;
		}
	}

	public static void Log(string msg)
	{
		// Reads Global.instance, so the Global object must exist; each message gets the current
		// frame number appended.
		if (Global.instance.isSlotDebugEnabled)
		{
			RacingLog.Log(msg + " on frame " + Time.frameCount);
		}
	}

	private Transform[] slotTransform;

	private GameObject[] partAsset;

	private GameObject geometryPrefab;

	private Texture texture;

	private AssetLoader geometryLoader;

	private AssetLoader textureLoader;

	private string currentPrefabName;

	private string textureName;

	private Material bodyMaterial;

	private Material textMaterial;

	private BodyMaterialType material_1;

	private BodyMaterialType material_2;

	private bool isSlotLoadingElement;

	private CarVisualPartsCustomization owner;

	private BodySlotType slotType;

	private Transform[] forceParents;
}
