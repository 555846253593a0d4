using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// The game's settings tables, read once from Resources/GameSettings (XmlSerializer layout of this
/// class) when instance is first used.
/// </summary>
public class GameSettings
{
	public List<CarParamsBase> CarParamsBase;
	public List<CarClassData> CarClassData;
	public List<CarPriceData> CarPriceData;
	public List<TechTuningElementData> TechTuningElementData;
	public List<BodyTuningElementData> BodyTuningElementData;
	public List<PaintTuningElementData> PaintTuningElementData;
	public List<DecalTuningElementData> DecalTuningElementData;
	public List<TuningEntityLevelsData> TuningEntityLevelsData;
	public List<RaceData> RaceData;
	public List<QuickRaceData> QuickRaceData;
	public List<CampaignCups> CampaignCups;
	public List<CampaignData> CampaignData;
	public List<ExpData> ExpData;
	public List<BankArticle> BankArticle;
	public List<NitroArticle> NitroArticle;
	public List<CardsData> CardsData;
	public List<SeasonsPrizes> SeasonsPrizes;

	private static GameSettings _instance;

	public static GameSettings instance
	{
		get
		{
			if (GameSettings._instance == null)
			{
				GameSettings._instance = GameSettings.Load();
			}
			return GameSettings._instance;
		}
	}

	private static GameSettings Load()
	{
		TextAsset textAsset = Resources.Load("GameSettings") as TextAsset;
		XmlSerializer serializer = new XmlSerializer(typeof(GameSettings));
		using (StringReader reader = new StringReader(textAsset.text))
		{
			return (GameSettings)serializer.Deserialize(reader);
		}
	}

	/// <summary>
	/// Tracks that a random race may be started on.
	/// </summary>
	public List<RaceData> GetAvailableTracks()
	{
		return this.RaceData.Where((RaceData track) => track.isAvailable).ToList();
	}

	/// <summary>
	/// Null for a model with no base stats.
	/// </summary>
	public CarParamsBase GetBaseCarParams(S.CarModel model)
	{
		return this.CarParamsBase.FirstOrDefault((CarParamsBase car) => car.car == model);
	}

	public BodyTuningElementData[] GetCarBodyTuningData(S.CarModel model)
	{
		return this.BodyTuningElementData.Where((BodyTuningElementData el) => el.car == model).ToArray();
	}

	/// <summary>
	/// The data of the class the model belongs to.
	/// </summary>
	public CarClassData GetCarClassData(S.CarModel model)
	{
		S.CarClass carClass = this.GetBaseCarParams(model).carClass;
		return this.CarClassData.FirstOrDefault((CarClassData data) => data.carClass == carClass);
	}

	public PaintTuningElementData[] GetCarPaintData(S.CarModel model)
	{
		return this.PaintTuningElementData.Where((PaintTuningElementData el) => el.car == model).ToArray();
	}

	/// <summary>
	/// Every level row of every part of the model.
	/// </summary>
	public TuningEntityLevelsData[] GetCarTuningData(S.CarModel model)
	{
		return this.TuningEntityLevelsData.Where((TuningEntityLevelsData el) => el.car == model).ToArray();
	}

	/// <summary>
	/// A new list on each call, weighted by each card's weight, since callers remove drawn cards
	/// from it. Each card is initialised so it can be drawn.
	/// </summary>
	public List<ProportionValue<CardsData>> GetCardsData(CARD_TYPE type)
	{
		List<ProportionValue<CardsData>> list = new List<ProportionValue<CardsData>>();
		foreach (CardsData card in this.CardsData.Where((CardsData c) => c.cardType == type))
		{
			card.Init();
			list.Add(ProportionValue.Create<CardsData>(card.weight, card));
		}
		return list;
	}

	public S.CarModel[] GetCarsByClass(S.CarClass carClass)
	{
		return this.CarParamsBase.Where((CarParamsBase car) => car.carClass == carClass).Select((CarParamsBase car) => car.car).ToArray();
	}

	/// <summary>
	/// 0 for a class with no data.
	/// </summary>
	public int GetLapsByCarClass(S.CarClass carClass)
	{
		return this.CarClassData.Where((CarClassData data) => data.carClass == carClass).Select((CarClassData data) => data.laps).FirstOrDefault();
	}

	/// <summary>
	/// 0 for a scene with no track data.
	/// </summary>
	public int GetLapsByScene(string sceneName)
	{
		return this.RaceData.Where((RaceData track) => track.sceneName == this.GetTrackName(sceneName)).Select((RaceData track) => track.laps).FirstOrDefault();
	}

	/// <summary>
	/// The track's name for a loaded level: LevelLoader loads a track's scene as its name plus "Scene".
	/// </summary>
	public string GetTrackName(string levelName)
	{
		RaceData race = this.RaceData.FirstOrDefault((RaceData track) => track.sceneName + "Scene" == levelName);
		return race != null ? race.sceneName : levelName;
	}

	/// <summary>
	/// Whether the model is sold in the shop; false for a model with no price.
	/// </summary>
	public bool IsCarAvailable(S.CarModel model)
	{
		return this.CarPriceData.Any((CarPriceData price) => price.car == model && price.isAvailable);
	}
}
