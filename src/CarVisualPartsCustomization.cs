/*
 * Keeps one VisualElementSlot per BodySlotType and fills the slots from the constructor's tuning
 * setup. It tracks parts being downloaded by name so that listeners learn when loading starts and
 * when it ends. InitSlots must run first, because the slots dictionary starts empty and later
 * lookups index it by type. Each download is reported with SetSlotDownloading and later with
 * SetSlotLoaded or SetSlotCleared. LateUpdate runs while downloads are reported; when the list
 * empties it raises OnAllPartsLoaded and disables the component. In garage mode, a loaded wheel
 * part also builds brakes on the wheel assets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class CarVisualPartsCustomization : BaseVisualCustomization
{
	/**
	 * Called whenever a new part begins download
	 */
    public Action OnStartLoading;

	/**
	 * Called when all parts download is complete
	 */
	public Action OnAllPartsLoaded;

	private Dictionary<BodySlotType, VisualElementSlot> slots = new Dictionary<BodySlotType, VisualElementSlot> ();
	/// <summary>
	/// The names of parts whose download has begun but not finished; a duplicate name is rejected.
	/// </summary>
	private List<string> partsNowLoading = new List<string>();
	bool isLoadingNow = false;

	public void InitSlots()
	{
		Array values = Enum.GetValues (typeof(BodySlotType));
		foreach (BodySlotType slotType in values) {
			VisualElementSlot.Log("Register slot " + slotType);
			slots [slotType] = new VisualElementSlot (GetSlotTransformByType (slotType), this, slotType);
            // Uses entry 1 of the shared materials, so the constructor needs at least two of them.
            slots[slotType].SetMaterials(constructor.GetCurrentMainSharedMaterial(), constructor.GetCurrentSharedMaterials()[1]);
        }
        UpdateView ();
	}

	public bool IsAllPartsLoaded()
	{
		// A body that is still loading counts as not loaded, whatever the slots report.
		if (constructor.isLoadBodyInProgress) {
			return false;
		}

		foreach (var slot in slots) {
			if (slot.Value.IsSlotLoadingPartNow ()) {
				return false;
			}
		}
		return true;
	}

	public Transform[] GetSlotTransformByType(BodySlotType type)
	{
		switch (type) {
			case BodySlotType.SPOILER:
				return new Transform[] { constructor.spoilerLoc };
			case BodySlotType.WHEEL:
				// Wheels and brakes share the wheel locators.
				return constructor.wheelsLoc;
			case BodySlotType.BRAKES:
				return constructor.wheelsLoc;
			default:
				return new Transform[] { constructor.BodyTransform };
		}
	}

	protected override void UpdateView ()
	{
		base.UpdateView ();
		// While the body is loading, the slots are left untouched.
		if (!constructor.isLoadBodyInProgress) {

			// Starts with every slot type; each filled type is removed, and the types left over
			// are cleared at the end.
			List<BodySlotType> types = Enumerable.ToList( Enum.GetValues(typeof(BodySlotType)).Cast<BodySlotType> ());
			foreach (var part in constructor.carTuningSetup.GetBodyParts()) {
				if (part.IsInstalled () && !part.IsSlotOccupiedByDemo ()) {
					VisualElementSlot.Log(part.geometryName + " will send to slot (INSTALL)");
					slots[part.bodyType].SetElement (part.geometryName, part.textureName, part.material_1, part.material_2);
					types.Remove (part.bodyType);
				}
			}

			// Demo parts are applied after installed parts, so a demo part replaces the installed
			// part in the same slot.
			foreach (var part in constructor.carTuningSetup.GetBodyParts()) {
				if (part.IsDemoInstalled ()) {
					VisualElementSlot.Log(part.geometryName + " will send to slot (DEMO)");
					slots[part.bodyType].SetElement (part.geometryName, part.textureName, part.material_1, part.material_2);
					types.Remove (part.bodyType);
				}
			}

			foreach (var type in types) {
				// CAR and BRAKES are never cleared here; brakes are set up by CreateBrakes.
				if (type == BodySlotType.CAR || type == BodySlotType.BRAKES) {
					continue;
				}
				slots[type].ClearElement ();
			}
		}
	}

	public void SetSlotDownloading(string partName, BodySlotType slotType)
	{
		if (partsNowLoading.Contains (partName)) {
			RacingLog.LogError ("Trying to download " + partName + " twice");
			return;
		}
		partsNowLoading.Add (partName);
		VisualElementSlot.Log ("inLoadSlotsCount add slot. Part " + partName);
		// Enabling the component lets LateUpdate notice when the downloads finish.
		enabled = true;
		// The start is reported once, as the first part of a batch begins loading.
		if (!isLoadingNow) {
			ActionsUtil.TryCall (OnStartLoading);
		}
		isLoadingNow = true;
	}

	public void SetSlotLoaded(string partName, BodySlotType slotType)
	{
		if (carMode.mode == CarMode.GARAGE && slotType == BodySlotType.WHEEL) {
			CreateBrakes ();
		}
		SetSlotCleared (partName, slotType);
	}

	public void SetSlotCleared(string partName, BodySlotType slotType)
	{
		// A part that was never registered is logged and ignored.
		if (!partsNowLoading.Contains (partName)) {
			RacingLog.LogError ("Trying to set loaded state for " + partName + " but it wasn't added as downloading");
			return;
		}
		VisualElementSlot.Log ("inLoadSlotsCount remove slot. Part " + partName);
		partsNowLoading.Remove (partName);
	}

	public void ClearSlots()
	{
		foreach (var slot in slots) {
			slots [slot.Key].ClearElement ();
		}
	}

	public void ResetDemo()
	{
		ClearSlots ();
		UpdateView ();
	}

	public GameObject[] GetWheels()
	{
		return slots [BodySlotType.WHEEL].GetPartAssets ();
	}

	public GameObject[] GetBrakes()
	{
		return slots [BodySlotType.BRAKES].GetPartAssets ();
	}

	private void CreateBrakes()
	{
		var assets = slots [BodySlotType.WHEEL].GetPartAssets ();
		// Has one entry per wheel asset; an asset without a child named "brake" leaves a null
		// entry at its index.
		var transforms = new Transform[assets.Length];
		int i = 0;
		foreach (var asset in assets) {
			foreach (var child in asset.GetComponentsInChildren<Transform>()) {
				if (child.name == "brake") {
					transforms [i] = child;
					break;
				}
			}
			i++;
		}
		// Brakes are parented under the wheel locators and placed at the brake transforms found
		// above.
		slots [BodySlotType.BRAKES].SetForceParents (GetSlotTransformByType (BodySlotType.WHEEL));
		slots [BodySlotType.BRAKES].SetTransformLocators (transforms);
		slots [BodySlotType.BRAKES].SetElement ("Brake", "Wheel_01_txt", BodyMaterialType.TEXTURE, BodyMaterialType.NONE);
	}

    void LateUpdate()
	{
		// SetSlotDownloading reports the start and sets the flag at once, so this does not fire
		// again while parts load.
		if (partsNowLoading.Count > 0 && !isLoadingNow) {
			ActionsUtil.TryCall (OnStartLoading);
		}
		if (partsNowLoading.Count == 0 && isLoadingNow) {
			// Disabling stops LateUpdate until the next download enables the component again.
			enabled = false;
			isLoadingNow = false;
			ActionsUtil.TryCall (OnAllPartsLoaded);
		}
    }

	public Material GetPartMaterial(Texture texture)
	{
		return constructor.GetPartMaterial(texture);
    }
}
