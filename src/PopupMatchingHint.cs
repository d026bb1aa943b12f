/*
 * A hint bubble showing two animals and the result they combine into, for the first hint entry
 * whose result animal does not exist yet. A full hint needs both parent skins active. An optional
 * hint needs exactly one parent to exist and shows the missing parent as an egg. The PopupBase
 * state drives it: BeginShow grows it to Active, an optional hint hides itself after activeTime,
 * BeginHide shrinks it to Inactive, and CoolDown waits coolDownTime before TryShowHint runs again.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupMatchingHint : PopupBase
{

    public MatchingHintObject hintObject;

    public HintData[] hintData;
    public HintData[] hintDataIAP;

    /// <summary>
    /// The list that all the checks scan; Start sets it to hintData.
    /// </summary>
    public HintData[] selectedHintData;

    [HideInInspector]
    float animalScale = 0.3f;
    float eggScale = 0.6f;

    float activeTime = 10f;

    public float coolDownTime = 10f;
    /// <summary>
    /// Counts up from zero after BeginCoolDown and ends the cooldown once it reaches coolDownTime.
    /// </summary>
    public float coolDownTimer = 10f;

    /// <summary>
    /// Time an optional hint has been on screen; Hide and TryShowOptionalHint reset it.
    /// </summary>
    float activeTimer = 0.0f;

    public PopupType popupType = PopupType.Hint;

    public override void Start()
    {
        selectedHintData = hintData;

        base.Start();
        // This is set after base.Start, so the popup always begins as a full hint before
        // TryShowHint runs.
        popupType = PopupType.Hint;
        TryShowHint();

        // Turn off animation
        World.instance.machine.SetMachineIdleAnim();
    }

    public void BeginCoolDown()
    {
        coolDownTimer = 0f;
        state = PopupState.CoolDown;
    }

    public bool CanShowOptionalHint()
    {
        if(state == PopupState.CoolDown)
        {
            return false;
        }

        bool result = false;
        // The loop stops at the first entry whose result is missing, so only that entry decides
        // the answer. If its parents both exist or are both missing, the result is false even when
        // a later entry would qualify.
        foreach(HintData hd in selectedHintData)
        {
            if(World.instance.AnimalExists(hd.result) == false)
            {
                bool hasType1 = World.instance.AnimalExists(hd.type1);
                bool hasType2 = World.instance.AnimalExists(hd.type2);

                if(hasType1 == true && hasType2 == false)
                {
                    result = true;
                }else if(hasType1 == false && hasType2 == true)
                {
                    result = true;
                }
                break;
            }
        }

        return result;
    }

    public void TryShowOptionalHint()
    {
        if (state == PopupState.CoolDown)
        {
            return;
        }
        // Asking again while an optional hint is showing restarts its timer, so it stays up for
        // another full activeTime.
        if (popupType == PopupType.OptionalHint && state == PopupState.Active)
        {
            activeTimer = 0f;
            return;
        }
        // A full hint that is showing or growing is never replaced by an optional one.
        if ((state == PopupState.Active || state == PopupState.BeginShow) && popupType == PopupType.Hint)
        {
            return;
        }
        // Unlike CanShowOptionalHint, this loop moves past entries with both or neither parent and
        // shows the first one with exactly one.
        foreach (HintData hd in selectedHintData)
        {
            if (World.instance.AnimalExists(hd.result) == false)
            {
                bool hasType1 = World.instance.AnimalExists(hd.type1);
                bool hasType2 = World.instance.AnimalExists(hd.type2);

                if (hasType1 == true && hasType2 == false)
                {
                    SetHintOptionalObjectVisuals(hd, hasType1, hasType2);
                    return;
                }
                else if (hasType1 == false && hasType2 == true)
                {
                    SetHintOptionalObjectVisuals(hd, hasType1, hasType2);
                    return;
                }
            }
        }

       // Hides the popup when no entry has exactly one parent present.
       Hide();
    }

    public void SetHintOptionalObjectVisuals(HintData _data, bool _animal1Exist, bool _animal2Exist)
    {
        popupType = PopupType.OptionalHint;

        hintObject.animal1.sprite = _data.animal1Visual;
        hintObject.animal2.sprite = _data.animal2Visual;
        hintObject.animal1.transform.localScale = new Vector3(animalScale, animalScale, animalScale);
        hintObject.animal2.transform.localScale = new Vector3(animalScale, animalScale, animalScale);
        hintObject.result.sprite = _data.resultVisual;

        // A missing parent is shown as its egg sprite at eggScale, 0.6 against 0.3 for animals.
        if (_animal1Exist == false)
        {
            hintObject.animal1.transform.localScale = new Vector3(eggScale, eggScale, eggScale);
            hintObject.animal1.sprite = _data.animal1EggVisual;
        }

        if (_animal2Exist == false)
        {
            hintObject.animal2.transform.localScale = new Vector3(eggScale, eggScale, eggScale);
            hintObject.animal2.sprite = _data.animal2EggVisual;
        }

        // Trigger show
        Show();
    }

    /// <summary>
    /// Needs both parent skins active, unlike CanMatchOptional, which accepts either one.
    /// </summary>
    public bool CanMatch()
    {
        bool result = false;

        foreach(HintData hd in selectedHintData)
        {
            if(World.instance.AnimalExists(hd.result) == false)
            {
                if(World.instance.IsSkinActive(hd.type1.ToString()) == true && World.instance.IsSkinActive(hd.type2.ToString()) == true)
                {
                    result = true;
                    break;
                }
            }
        }

        return result;
    }

    public bool CanMatchOptional()
    {
        bool result = false;

        foreach (HintData hd in selectedHintData)
        {
            if (World.instance.AnimalExists(hd.result) == false)
            {
                if (World.instance.IsSkinActive(hd.type1.ToString()) == true || World.instance.IsSkinActive(hd.type2.ToString()) == true)
                {
                    result = true;
                    break;
                }
            }
        }

        return result;
    }

    public void TryShowHint()
    {
        if(state == PopupState.CoolDown)
        {
            return;
        }
        // The empty branch is taken on purpose. When a full hint is possible and an optional hint
        // is showing, it falls through so the full hint replaces it. In every other Active or
        // BeginShow case it returns.
        if(CanMatch() == true && popupType == PopupType.OptionalHint && state == PopupState.Active)
        {

        }else if(state == PopupState.Active || state == PopupState.BeginShow)
        {
            return;
        }

        
        foreach (HintData hd in selectedHintData)
        {
            if (World.instance.AnimalExists(hd.result) == false)
            {
                if(World.instance.IsSkinActive(hd.type1.ToString()) == true && World.instance.IsSkinActive(hd.type2.ToString()) == true)
                {
                    SetHintObjectVisuals(hd);
                    return;
                }
            }
        }

        // With no full hint available, this falls back to an optional hint, or hides the popup if
        // none exists.
        TryShowOptionalHint();
    }
    
    public void SetHintObjectVisuals(HintData _data)
    {
        popupType = PopupType.Hint;

        hintObject.animal1.sprite = _data.animal1Visual;
        hintObject.animal2.sprite = _data.animal2Visual;
        hintObject.animal1.transform.localScale = new Vector3(animalScale, animalScale, animalScale);
        hintObject.animal2.transform.localScale = new Vector3(animalScale, animalScale, animalScale);
        hintObject.result.sprite = _data.resultVisual;

        // Trigger show
        Show();
    }



    public override void Hide()
    {
        activeTimer = 0f;
        base.Hide();
    }

    
    public override void Update()
    {
        switch (state)
        {
            case PopupState.BeginShow:

                scale = Mathf.SmoothDamp(scale, 1.0f, ref velocity, smoothTime);
                transform.localScale = Vector3.one * scale;

                // SmoothDamp only nears 1 and never quite reaches it, so the scale is snapped to 1
                // at 0.99 before the state becomes Active.
                if (scale >= 0.99f)
                {
                    transform.localScale = Vector3.one;
                    state = PopupState.Active;
                }

                break;
            case PopupState.Active:

                // Only optional hints time out; a full hint stays Active until something else
                // hides it.
                if (popupType == PopupType.OptionalHint)
                {
                    activeTimer += Time.deltaTime;

                    if (activeTimer >= activeTime)
                    {
                        Hide();
                    }
                }

                break;

            case PopupState.BeginHide:
                scale = Mathf.SmoothDamp(scale, 0.0f, ref velocity, smoothTime);
                transform.localScale = Vector3.one * scale;

                // At 0.01 the popup counts as gone and its scale is not snapped to zero.
                if (scale <= 0.01f)
                {
                    state = PopupState.Inactive;
                }
                break;
            case PopupState.CoolDown:
                coolDownTimer += Time.deltaTime;
                if(coolDownTimer >= coolDownTime)
                {
                    // The state must leave CoolDown first, because TryShowHint returns at once
                    // while in CoolDown.
                    state = PopupState.Inactive;
                    TryShowHint();
                }
                break;
        }
    }
}
