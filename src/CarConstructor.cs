/*
 * Loads the body prefab for the model held by CarData from an asset bundle and wires the new
 * instance into tuning, paint, decal, part and nitro components. Awake calls UpdateView, and so
 * does each OnChangeModel event; it requests the asset, and OnAssetReady runs Init, clears
 * isLoadBodyInProgress, raises OnCarBodyLoaded and enables the component. Update then polls each
 * frame until every visual part reports loaded. Once they have, it clears isLoadCarInProgress,
 * disables itself and raises OnCarReady. It then adds lens flares in GARAGE mode, or merges body
 * meshes and adds spring joints in every mode but PLAYER_DRAG_MINE.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CarConstructor : MonoBehaviour
{
	[SerializeField] private Material shadowMaterial;
	[SerializeField] private Material frontLightMaterial;
	[SerializeField] private Material rearLightMaterial;
	[SerializeField] private LayerMask shadowLayerMask;

	public FakeCar fakeCar;
	public CarSkidmarks carSkids;
	public CarTuningSetup carTuningSetup;
	public Action OnCarReady;
	public Action OnCarBodyLoaded;
	public CarVisibleSwitcher carVisibleSwitcher;
	[NonSerialized]
	public bool isLoadCarInProgress = true;
	public bool isLoadBodyInProgress = true;
	public PaintCustomization colors;
	public DecalCustomization decals;

	public CarData carData;
	public CarModeSwitcher modeSwitcher;
	public Material[] carBaseMaterials;
	public JpegCubemapLoader cubemapLoader;
	public List<Texture> carDecalsTextures;
	public Transform bodyParent;
	public GameObject frontFlare;
	public GameObject rearFlare;
	public GameObject rearFlareRacing;
	public Transform spoilerLoc;
	public Transform hoodLoc;
	public Transform roofLoc;
	/// <summary>
	/// Returns an empty array until Init has found a CarPrefab, so callers can loop over it before
	/// the body loads.
	/// </summary>
	public Transform[] wheelsLoc {
		get {
			if (carBodySetup != null)
				return carBodySetup.wheels;
			return new Transform[0];
		}
	}

	public Action OnFlaresSetted;

	GameObject carBody;
	grgCar garageCar;
	CarTuningManager carTuningMng;
	CarPrefab carBodySetup;
	S.CarModel currentModel;

	Bounds bounds;
	
	/// <summary>
	/// Cache of materials cloned from the part text material, keyed by texture name, filled by
	/// GetPartMaterial.
	/// </summary>
	Dictionary<string, Material> partMaterials = new Dictionary<string, Material> ();
	CarVisualPartsCustomization visualPartsCustomization;
	/// <summary>
	/// FlareScaler components under the flare locators, rebuilt by SetFlares, read by
	/// SetFlareCamera and cleared when the body is destroyed.
	/// </summary>
	List<FlareScaler> flares;
	
	/// <summary>
	/// Falls back to bodyParent while no body is instantiated; after that it is the prefab's body
	/// object.
	/// </summary>
	public Transform BodyTransform {
		get {
			return carBody == null ? bodyParent : carBodySetup.body.transform;
		}
	}

	void Awake ()
	{
		// garageCar is only looked up when a main menu exists; Init uses it in GARAGE mode.
		if (MainMenuManager.instance != null)
			garageCar = MainMenuManager.instance.GetComponent<grgCar> ();
		visualPartsCustomization = GetComponent<CarVisualPartsCustomization> ();
		carTuningMng = GetComponent<CarTuningManager> ();

		// Subscribing before the first UpdateView means later model changes reload the body.
		carData.OnChangeModel += UpdateView;

		UpdateView ();
	}

	void Start ()
	{
		if (modeSwitcher.mode == CarMode.GARAGE) {
			MainMenuSingletons.instance.carCloth.onHideRenderer += OnShow;
			MainMenuSingletons.instance.carCloth.onShowRenderer += OnHide;
		}
	}

	void OnDestroy ()
	{
		carData.OnChangeModel -= UpdateView;
	}

	private void UpdateView ()
	{
		if (carData.Car != null) {
			// An unchanged model returns early, so extra OnChangeModel calls such as
			// CarData.UpdateCar do not reload the body.
			if (currentModel == carData.Car.model)
				return;

			// Both flags are raised before the asynchronous load, so readers see a load in
			// progress until OnAssetReady and Update clear them in turn.
			isLoadCarInProgress = true;
			isLoadBodyInProgress = true;
			currentModel = carData.Car.model;

			// The asset is requested under the model enum's string name, and OnAssetReady receives
			// it.
			AssetBundleElementToLoad el = new AssetBundleElementToLoad (currentModel.ToString (), OnAssetReady);
			Global.AssetBundleManager.LoadAssetElement (el);
		}
	}

	void OnAssetReady (UnityEngine.Object carAsset)
	{
		GameObject prefab = (GameObject)carAsset;
		Init (prefab);

		// A freshly built body renders by default, so the whole object is hidden again when the
		// switcher says the car is not visible.
		if (!carVisibleSwitcher.Visible)
			GameObjectUtils.SetVisible (gameObject, false);

		isLoadBodyInProgress = false;
		ActionsUtil.TryCall (OnCarBodyLoaded);
		// Enabling the component starts the per-frame polling in Update.
		enabled = true;
	}

	void Update ()
	{
		if (visualPartsCustomization.IsAllPartsLoaded ()) {
			isLoadCarInProgress = false;
			// Disabling here makes the rest of this block run once per body load.
			enabled = false;
			ActionsUtil.TryCall (OnCarReady);
			if (modeSwitcher.mode == CarMode.GARAGE) {
				if (carVisibleSwitcher.Visible) {
					SetFlares ();
				}
			} else if (modeSwitcher.mode != CarMode.PLAYER_DRAG_MINE) {
				// The renderers of the combined meshes become the body parts that CarVisibleHelper
				// works with.
				CombineChildren combineChildrenElement = carBodySetup.body.AddComponent<CombineChildren>();
				MeshFilter[] bodyParts = combineChildrenElement.Combine();

				List<MeshRenderer> bodyPartsList = new List<MeshRenderer>();

				foreach (MeshFilter part in bodyParts)
					bodyPartsList.Add(part.GetComponent<MeshRenderer>());

				GetComponent<CarVisibleHelper>().carBodyParts = bodyPartsList.ToArray();

				SetJoints();
			}
		}
	}

	public void Init (GameObject carBodyPrototype)
	{
		// Destroying the old body first clears its flares and part slots before the new body takes
		// their place.
		TryDestroyOldBody ();
		carBody = Instantiate (carBodyPrototype, transform.position, transform.rotation) as GameObject;
		carBodySetup = carBody.GetComponent<CarPrefab> ();
		// Without a CarPrefab it logs and returns before any tuning, material or customization
		// wiring.
		if (carBodySetup == null) {
			RacingLog.LogError ("Can't find CarPrefab in " + carBodyPrototype.name);
			return;
		}
		carTuningSetup = carBody.GetComponent<CarTuningSetup> ();
		carTuningSetup.Init (carData);
		carTuningSetup.SetDecals (decals);
		// Parenting first and then zeroing the local pose puts the body at bodyParent's origin,
		// whatever pose it was instantiated with.
		carBody.transform.parent = bodyParent;
		carBody.transform.localPosition = Vector3.zero;
		carBody.transform.localRotation = Quaternion.identity;
		carBodySetup.body.layer = 9;
		carTuningMng.SetCar (carBody);

		if (modeSwitcher.mode == CarMode.GARAGE) {
			garageCar.AssignCarBody (carBodySetup);
			carTuningSetup.SetOwnedParts(carData.Car.ownedParts);
			carTuningSetup.SetInstalledParts (carData.Car.installedParts);
			carTuningSetup.SetInstalledDecals (carData.Car.installedDecals);
			//set wheel locator initial rotation for garage
			carBodySetup.wheelsList.fl.localRotation = Quaternion.Euler(carBodySetup.wheelsList.fl.localRotation.eulerAngles.x, 20, carBodySetup.wheelsList.fl.localRotation.eulerAngles.z);
			carBodySetup.wheelsList.fr.localRotation = Quaternion.Euler(carBodySetup.wheelsList.fr.localRotation.eulerAngles.x, 20, carBodySetup.wheelsList.fr.localRotation.eulerAngles.z);
			// The garage turns off this object's collider, while other modes size and enable a box
			// collider below.
			GetComponent<Collider>().enabled = false;
		} else {
			MeshFilter mshFilt = carBodySetup.body.GetComponent(typeof(MeshFilter)) as MeshFilter;
			// The mesh's local bounds are turned by the body's local rotation, and the result sets
			// the collider and, through ShadowSize and the light sizes, the projector scales.
			bounds = mshFilt.mesh.bounds;
			BoxCollider carBoundigBox = GetComponent<BoxCollider>();
			bounds.size = carBodySetup.body.transform.localRotation * bounds.size;
			bounds.size = new Vector3(bounds.size.x, bounds.size.y, -bounds.size.z);
			carBoundigBox.size = bounds.size;
			// The centre sits at half the height, so the box rests on the root; a height of 1.4
			// gives a centre y of 0.7.
			carBoundigBox.center = new Vector3(0.0f, carBoundigBox.size.y / 2.0f, 0.0f);
			carBoundigBox.enabled = true;
			// The projectors read bounds, so they must be added after bounds is set above.
			AddShadowProjector ();
			TryAddRacingLights ();
		}
		spoilerLoc = carBodySetup.spoiler;
		hoodLoc = carBodySetup.hood;
		roofLoc = carBodySetup.roof;

		// Reparenting the spoiler locator under the body object makes it move with that object.
		spoilerLoc.parent = carBodySetup.body.transform;

		SetMaterials ();
		SetDecalCustomization ();
		SetColorCustomization ();
		GetComponent<NitroEffectToggle>().SetLocators(carBodySetup.turboLights);

		// Slots are set up last, after materials and customization have the new body's renderer.
		visualPartsCustomization.InitSlots ();
	}

	/// <summary>
	/// Only night races get light projectors and a racing flare on each rear locator, each flare
	/// sized by its locator's x scale; the locator is then moved under BodyTransform.
	/// </summary>
	private void TryAddRacingLights ()
	{
		if (Global.instance.activeRace.isNight)
		{
			AddFrontLightProjector ();
			AddRearLightProjector ();

			foreach (Transform currPoint in carBodySetup.rearFlares)
			{
				GameObject newFlare = Instantiate (rearFlareRacing) as GameObject;
				newFlare.transform.parent = currPoint;
				newFlare.transform.localPosition = Vector3.zero;
				newFlare.transform.localRotation = Quaternion.identity;
				newFlare.GetComponent<FixedSizeFlare>().Size = (currPoint.localScale.x);
				currPoint.transform.parent = BodyTransform;
			}
		}
	}

	/// <summary>
	/// With bounds size (2, 1.4, 4.5): ShadowSize.z is 2.7, so the scale is (2, 0.84, 0.63) and the
	/// local position is (0, 1, -2.7).
	/// </summary>
	private void AddRearLightProjector ()
	{
		GameObject holder = CreateAmptyChildGameObj ("RearLightProjector");
		AttachShadowScript (holder, rearLightMaterial);
		holder.transform.localScale = RearLightSize;
		holder.transform.localPosition = Vector3.back * ShadowSize.z + ShadowVerticalOffset;
	}

	/// <summary>
	/// With bounds size (2, 1.4, 4.5): FrontLightSize is (2.8, 1.96, 6.3), and the local position
	/// is (0, 1, 9.0), since 2.7 + 6.3 = 9.0, with a 180-degree yaw.
	/// </summary>
	private void AddFrontLightProjector ()
	{
		GameObject holder = CreateAmptyChildGameObj ("FrontLightProjector");
		FS_ShadowSimple frontShadow = AttachShadowScript (holder, frontLightMaterial);
		frontShadow.shadowHoverHeight = 0.3f;
		holder.transform.localScale = FrontLightSize;
		holder.transform.localPosition = Vector3.forward * (ShadowSize.z + FrontLightSize.z) + ShadowVerticalOffset;
		holder.transform.localRotation = UnityEngine.Quaternion.Euler (0, 180, 0);
	}

	private void AddShadowProjector ()
	{
		GameObject holder = CreateAmptyChildGameObj ("ShadowProjector");
		AttachShadowScript (holder, shadowMaterial);
		holder.transform.localScale = ShadowSize;
		holder.transform.localPosition = ShadowVerticalOffset;
	}

	/// <summary>
	/// All projector sizes are fixed multiples of the collider bounds computed in Init.
	/// </summary>
	private Vector3 ShadowSize {
		get {
			return bounds.size * 0.6f;
		}
	}

	private Vector3 FrontLightSize {
		get {
			return bounds.size * 1.4f;
		}
	}

	private Vector3 RearLightSize {
		get {
			return new Vector3 (bounds.size.x, bounds.size.y * 0.6f, bounds.size.z * 0.14f);
		}
	}

	private Vector3 ShadowVerticalOffset {
		get {
			return Vector3.up;
		}
	}

	/// <summary>
	/// Material and layer mask are set before the message, so the geometry is computed with them;
	/// SendMessage calls the named method on the holder's components.
	/// </summary>
	private FS_ShadowSimple AttachShadowScript (GameObject shadowProjector, Material mat)
	{
		FS_ShadowSimple fsShadow = shadowProjector.AddComponent<FS_ShadowSimple> ();
		fsShadow.shadowMaterial = mat;
		fsShadow.layerMask = shadowLayerMask;
		fsShadow.SendMessage ("CalculateShadowGeometry");
		return fsShadow;
	}

	private GameObject CreateAmptyChildGameObj (string objectName)
	{
		// The initializer sets the parent before the local pose, so position and rotation are
		// relative to this object.
		return new GameObject (objectName) {
			transform = {
				parent = transform,
				localPosition = Vector3.zero,
				localRotation = Quaternion.identity
			}
		};
	}

	/// <summary>
	/// Builds two rigidbody holders, each hinged with a spring to the root rigidbody: one about
	/// local y within ±10 degrees, one about local x within -5 to 10 degrees. CopyRotation on the
	/// body follows both holders, and CopyLocalPosition follows the root child named bodySpring.
	/// </summary>
	private void SetJoints ()
	{
		GameObject rollHolder = new GameObject ("BodyRoll");
		rollHolder.transform.parent = transform;
		rollHolder.transform.localPosition = Vector3.zero;
		rollHolder.transform.rotation = carBodySetup.body.transform.rotation;
		Rigidbody rollBody = rollHolder.AddComponent<Rigidbody> ();
		rollBody.centerOfMass = new Vector3(0f, 0f, 1f);
		HingeJoint rollJoint = rollHolder.AddComponent<HingeJoint> ();
		rollJoint.axis = new Vector3 (0, 1, 0);
		rollJoint.connectedBody = carBody.transform.root.rigidbody;
		rollJoint.useSpring = true;
		rollJoint.spring = new JointSpring { spring = 18f, damper = 1.5f };
		rollJoint.useLimits = true;
		rollJoint.limits = new JointLimits { max = 10, min = -10 };

		GameObject pitchHolder = new GameObject ("BodyPitch");
		pitchHolder.transform.parent = transform;
		pitchHolder.transform.localPosition = Vector3.zero;
		pitchHolder.transform.rotation = carBodySetup.body.transform.rotation;
		Rigidbody pitchBody = pitchHolder.AddComponent<Rigidbody> ();
		pitchBody.centerOfMass = new Vector3(0f, 0f, 1f);
		HingeJoint pitchJoint = pitchHolder.AddComponent<HingeJoint> ();
		pitchJoint.axis = new Vector3 (1, 0, 0);
		pitchJoint.connectedBody = carBody.transform.root.rigidbody;

		pitchJoint.useSpring = true;
		pitchJoint.spring = new JointSpring { spring = 18f, damper = 1.5f };
		pitchJoint.useLimits = true;
		pitchJoint.limits = new JointLimits { max = 10, min = -5 };


		CopyRotation copierRotation = carBodySetup.body.AddComponent<CopyRotation> ();
		copierRotation.targetA = rollHolder.transform;
		copierRotation.targetB = pitchHolder.transform;

		CopyLocalPosition copierPosition = carBodySetup.body.AddComponent<CopyLocalPosition> ();
		copierPosition.target = transform.root.Find ("bodySpring");
	}

	private void TryDestroyOldBody ()
	{
		if (carBody != null) {
			// Unity's Destroy is deferred to the end of the frame; clearing the flare list makes
			// SetFlares create flares for the next body.
			Destroy (carBody);
			if (flares != null)
				flares.Clear ();
		}
		// Slots are cleared even when no body existed yet.
		if (visualPartsCustomization != null)
			visualPartsCustomization.ClearSlots ();
	}

	public Material GetCurrentMainSharedMaterial ()
	{
		// Index 0 is the main body material; the result is null before any body is set up.
		if (carBodySetup != null)
			return carBodySetup.body.renderer.sharedMaterials [0];
		else
			return null;
	}

	public Material[] GetCurrentSharedMaterials ()
	{
		if (carBodySetup != null)
			return carBodySetup.body.renderer.sharedMaterials;
		else
			return null;
	}

	private void SetMaterials ()
	{
		// All four texture slots of material 0 get the first decal texture before the array is
		// assigned to the body renderer.
		carBaseMaterials [0].SetTexture ("_MainTex", carDecalsTextures [0]);
		carBaseMaterials [0].SetTexture ("_SecondTex", carDecalsTextures [0]);
		carBaseMaterials [0].SetTexture ("_ThirdTex", carDecalsTextures [0]);
		carBaseMaterials [0].SetTexture ("_FourthTex", carDecalsTextures [0]);
		carBodySetup.body.renderer.materials = carBaseMaterials;
		foreach (Material mat in carBodySetup.body.renderer.sharedMaterials)
			mat.SetTexture ("_Cube", cubemapLoader.CubeMap);

		// A non-empty carTexture for this model starts an asynchronous load, and OnTextureLoad
		// then adds it as a second material.
		if (GameSettings.instance.GetBaseCarParams(currentModel).carTexture != string.Empty)
		{
			TextureToLoad txtToLoad = new TextureToLoad (GameSettings.instance.GetBaseCarParams(currentModel).carTexture, OnTextureLoad);

			Global.instance.assetBundleManager.LoadTexture (txtToLoad);
		}
	}

	private void SetFlares ()
	{
		// The flares are made once for each body; each later reveal of that body keeps them.
		if (flares == null || flares.Count == 0) {
			SetFlareToCar (carBodySetup.frontFlares, frontFlare);
			SetFlareToCar (carBodySetup.rearFlares, rearFlare);
		}
		flares = new List<FlareScaler> ();
		flares.Clear ();
		// The list is rebuilt from the locators on each call, so it matches the flares that exist
		// now.
		foreach (Transform t in carBodySetup.frontFlares)
			flares.Add (t.GetComponentInChildren<FlareScaler> ());
		foreach (Transform t in carBodySetup.rearFlares)
			flares.Add (t.GetComponentInChildren<FlareScaler> ());
	
		ActionsUtil.TryCall (OnFlaresSetted);
	}

	private void SetFlareToCar (Transform[] locators, GameObject flarePrefab)
	{
		foreach (Transform t in locators) {
			GameObject f = Instantiate (flarePrefab) as GameObject;
			f.transform.parent = t;
			f.transform.localPosition = Vector3.zero;
			f.transform.localRotation = new Quaternion (0f, 0f, 0f, 1f);
			// Flare brightness comes from the locator's x scale, so prefabs tune it per light
			// point.
			f.GetComponent<LensFlare>().brightness = t.localScale.x;
		}
	}

	public void SetFlareCamera (Transform camera, bool isLightOn)
	{
		// Does nothing until SetFlares has run for the current body.
		if (flares == null)
			return;
		foreach (FlareScaler t in flares)
			t.SetCamera (camera);
	}

	private void OnTextureLoad (UnityEngine.Object txtObj)
	{

		Texture tex = txtObj as Texture;

		// The load finishes later, so the check skips it when no body is set up; the body keeps
		// material 0, and its second material is the part material for the texture.
		if (carBodySetup != null) {
			carBodySetup.body.renderer.materials = new Material[] { carBodySetup.body.renderer.materials [0], GetPartMaterial (tex) };
		}      
	}
	private void SetDecalCustomization ()
	{
		decals.body = carBodySetup.body.renderer;
		decals.decals = carDecalsTextures;
		decals.Init ();
	}

	private void SetColorCustomization ()
	{
		colors.body = carBodySetup.body.renderer;
		colors.enabled = true;
	}

	public void OnShow ()
	{
		// Flares are only rebuilt on reveal in the garage.
		if (modeSwitcher.mode == CarMode.GARAGE) {
			SetFlares ();
		}
	}

	private void OnHide ()
	{
		
	}

	public Material GetPartMaterial (Texture texture)
	{
		// A null texture maps to the empty key, giving a material with the part text material's
		// own main texture; textures that share a name share one material.
		string key = texture != null ? texture.name : string.Empty;
		if (partMaterials.ContainsKey (key))
			return partMaterials [key];

		Material mat = new Material (visualPartsCustomization.textMaterial);
		if (texture != null)
			mat.mainTexture = texture;
		partMaterials [key] = mat;
		return mat;
	}
}
