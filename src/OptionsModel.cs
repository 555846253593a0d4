/*
 * Connects the options context to audio and quality settings. The constructor applies the stored
 * volume and the current quality level to the context, sets itself as the context's Model and
 * applies the stored music mute to MusicPlayer. Only then does it subscribe to volume and quality
 * changes. Both toggle commands share one frame counter, so they are limited to one per frame.
 * OnDestroy removes every subscription, checking each source for null first.
 */
using UnityEngine;

public class OptionsModel : BaseNDataModel {
    OptionsContext context;
    
    QualitySettingsManager qualitySettingsManager;
    int _lastToggleFrame;
    
    public OptionsModel() {
        qualitySettingsManager = Global.instance.qualitySettingsManager;
        qualitySettingsManager.OnChangeQuality += OnChangeQualityInManager;

        context = MainMenuContext.instance.Options;
        ScreensManager.instance.OnScreenChanged += OnScreenChanged;
      
        OnChangeVolume();
        // This initial sync runs before the change handlers are subscribed, so setting the flag
        // here does not call back into the quality manager.
        OnChangeQualityInManager((QualityLevel)qualitySettingsManager.CurrentQuality);
        
        context.Model = this;
        MusicPlayer.muteMusic = context.MuteMusic;
        
        // Subscribed after the initial sync, so startup values do not trigger these handlers.
        context.VolumeProperty.OnChange += OnChangeVolume;
        context.QualityProperty.OnChange += OnChangeQuality;
        context.IsMobile = true; 
    }
    
    public override void OnDestroy()
    {
        if (ScreensManager.instance != null)
        {
            ScreensManager.instance.OnScreenChanged -= OnScreenChanged;
        }
        
        if (qualitySettingsManager != null)
        {
            qualitySettingsManager.OnChangeQuality -= OnChangeQualityInManager;
        }
        
        if (context != null)
        {
            context.VolumeProperty.OnChange -= OnChangeVolume;
            context.QualityProperty.OnChange -= OnChangeQuality;
        }
    }
    
    void OnChangeQualityInManager(QualityLevel quality) {
        // Any level above Fastest counts as high quality for the UI flag.
        context.IsMobileHighQuality = quality > QualityLevel.Fastest;
    }

    void OnChangeVolume() {
        AudioListener.volume = context.Volume;
    }

    public void ToggleMusic() {
        // Both toggles share _lastToggleFrame, so a second toggle call in the same frame, of
        // either kind, returns without change.
        if (Time.frameCount == _lastToggleFrame) {
            return;
        }

        _lastToggleFrame = Time.frameCount;

        context.MuteMusic = !context.MuteMusic;
        MusicPlayer.muteMusic = context.MuteMusic;
    }

    public void ToggleMobileQuality() {
        if (Time.frameCount == _lastToggleFrame) {
            return;
        }

        _lastToggleFrame = Time.frameCount;

        // After the flag is flipped, OnChangeQuality applies it: true selects Simple and false
        // selects Fastest.
        context.IsMobileHighQuality = !context.IsMobileHighQuality;
        OnChangeQuality();
    }

    void OnChangeQuality() {
        if (context.IsMobileHighQuality) {
            qualitySettingsManager.SetQualityByUserChoice((int)QualityLevel.Simple);
        }
        else {
            qualitySettingsManager.SetQualityByUserChoice((int)QualityLevel.Fastest);
        }
    }

    void OnScreenChanged(ScreensManager.SCREEN scr) {
        // The credits panel closes on every screen change, whatever the target screen.
        context.IsCreditsVisible = false;
    }
}
