/*
 * Holds the state and slot index of one garage slot button, both set by Init. Init also shows the
 * double-XP tag for bonus cars and picks the sprite from the state name.
 */
using S;
using System;
using UnityEngine;

public class SlotButton : MonoBehaviour {
    public UISprite sprite;
    public UILabel label;
    public UISprite labelBG;
    private int idx;
    private SlotView.STATE state;

    public void Init(SlotView.STATE _state, int _idx, bool isXpBonus) {
        state = _state;
        idx = _idx;

        if (isXpBonus) {
            label.text = "x" + String.Format("{0:F0}", 2f) + " XP";
        }

        labelBG.enabled = isXpBonus;
        
        // The enum name is used as written, so STATE.BUY gives slot_BUY.
        sprite.spriteName = "slot_" + state.ToString(); // slot_car , slot_buy, slot_empty, slot_selected
    }

    public int Idx { get { return idx; } }
    public SlotView.STATE State { get { return state; } }
}
