/*
 * Slide toy. Equipping parents the animal to the slide. When the equip finishes, a 50/50 roll
 * decides whether the animal slides; the animal's 2D physics is switched on either way, and
 * sliding also plays a looping slide sound. Removal is deferred to the next EquipedUpdate through
 * a flag. While a sliding animal is below slideStart, its 2D rotation is eased back to zero.
 */
using UnityEngine;

public class ToySlide : ToyBase
{
    bool slide;
    public float rotSmoothTime = 0.25f;
    public float slideStart = 1.9f;

    private float rotVel;

    bool remove = false;

    public override void Awake()
    {
        base.Awake();
    }
    public override void EndRemove()
    {
        base.EndRemove();
    }
    public override void BeginRemove()
    {
        // Only sets the flag; base.BeginRemove is not called, and EquipedUpdate goes straight to
        // EndRemove.
        remove = true;
    }
    public override void BeginEquip(GameObject obj)
    {
        base.BeginEquip(obj);
        animalGameObject.transform.SetParent(transform, true);
    }
    public override void OnTouch(DorvaraTouch _touch)
    {
        base.OnTouch(_touch);
    }
    public override void EndEquip()
    {
        base.EndEquip();
        // Random.Range(0, 2) returns 0 or 1, so sliding happens half the time.
        slide = Random.Range(0, 2) == 0;
        animalGameObject.GetComponent<AnimalBehaviour>().Toggle2DPhysics(true, slide);
        if (slide)
            SoundController.instance.PlaySound(Sounds.SlideDown, 0.7f, true, transform.position.x, 1);
    }
    public override void Update()
    {
        base.Update();
    }
    public override void EquipedUpdate()
    {
        if (remove)
        {
            remove = false;
            EndRemove();
            return;
        }
        // localPosition is relative to the slide because BeginEquip parented the animal to it.
        // Zeroing angularVelocity every frame leaves SmoothDampAngle in full control, easing
        // rotation to 0 over about rotSmoothTime seconds.
        if (slide && animal.rb2d != null && animal.transform.localPosition.y < slideStart)
        {
            animal.rb2d.angularVelocity = 0;
            animal.rb2d.rotation = Mathf.SmoothDampAngle(animal.rb2d.rotation, 0, ref rotVel, rotSmoothTime);
        }
    }
}
