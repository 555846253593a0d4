/*
 * Creates the main menu context in Awake and binds it to the view, then creates the section models
 * once Global has initialised. A coroutine calls only the bank model's Update, once a second.
 * OnDestroy releases each model that was created and clears the static instance.
 */
using System.Collections;
using EZData;
using UnityEngine;

public class MainMenuViewModel : MonoBehaviour
{
    public NguiRootContext View;
    public MainMenuContext Context;
    public static MainMenuViewModel instance;
    
    private NewsModel newsModel;
    private BankModel bankModel;
    private TechUpgradesModel techUpgradesModel;
    private OptionsModel optionsModel;
    private CompetitionsModel competitionsModel;
    private NitroConsumableModel nitroConsumableModel;
    private CampaignModel campaignModel;

    private void Awake()
    {
        instance = this;
        Context = new MainMenuContext();
        // Done in Awake so the context exists before the Start and Init of other components read
        // it through instance.
        View.SetContext(Context);
    }

    private void Start()
    {
        Global.CallAfterInit(Init);
    }

    private void Init()
    {
        newsModel = new NewsModel();
        bankModel = new BankModel();
        techUpgradesModel = new TechUpgradesModel();
        optionsModel = new OptionsModel();
        competitionsModel = new CompetitionsModel();
        nitroConsumableModel = new NitroConsumableModel();
        campaignModel = new CampaignModel();

        StartCoroutine(UpdateModels());
    }

    private void OnDestroy()
    {
        // The null checks cover destruction before Init ran, when no models exist yet.
        if (newsModel != null) newsModel.OnDestroy();
        if (bankModel != null) bankModel.OnDestroy();
        if (techUpgradesModel != null) techUpgradesModel.OnDestroy();
        if (optionsModel != null) optionsModel.OnDestroy();
        if (competitionsModel != null) competitionsModel.OnDestroy();
        if (nitroConsumableModel != null) nitroConsumableModel.OnDestroy();
        if (campaignModel != null) campaignModel.OnDestroy();
        
        instance = null;
    }

    private IEnumerator UpdateModels()
    {
        while (true)
        {
            bankModel.Update();
            yield return new WaitForSeconds(1f);
        }
    }
}
