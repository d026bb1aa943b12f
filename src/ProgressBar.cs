using UnityEngine;

/// <summary>
/// A bar whose fill is scaled along x by Value (0 to 1). Listeners hear every change, and the done
/// listeners once, when Value first reaches 1.
/// </summary>
public class ProgressBar : MonoBehaviour
{
    public delegate void ValueChange(float value);
    public delegate void ProgressDone();

    public Transform fill;
    float value;
    bool done;
    ValueChange onChange;
    ProgressDone onDone;

    public float Value
    {
        get { return value; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == this.value)
            {
                return;
            }
            this.value = v;
            if (onChange != null)
            {
                onChange(v);
            }
            if (v >= 1 && !done)
            {
                done = true;
                if (onDone != null)
                {
                    onDone();
                }
            }
        }
    }

    public void OnChange(ValueChange listener)
    {
        onChange += listener;
    }

    public void OnDone(ProgressDone listener)
    {
        onDone += listener;
    }

    public void Update()
    {
        fill.localScale = new Vector3(value, 1, 1);
    }
}
