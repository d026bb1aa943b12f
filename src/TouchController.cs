/*
 * Turns the first touch, or the mouse, into one gesture at a time. When no gesture is open, Update
 * starts one with Begin on a press, but only in game with no popup up. Begin picks the target: the
 * UI food box or milk bottle, then a Touchable collider under the point, which is either dragged
 * or handed the touch at once. While held, Move drags that target or pans the camera; on release,
 * End lets go and clears every field. At most one of item, animal and decorateObject is set per
 * gesture.
 */
using UnityEngine;

/// <summary>
/// Room input. The first touch, or the mouse, becomes a DorvaraTouch. A press on a UI item drags
/// the item, on a pet drags the pet, on a decorate copy moves it; a press on another Touchable is
/// handed on by its type. Any other drag pans the camera.
/// </summary>
public class TouchController : MonoBehaviour
{
    DorvaraTouch touch;
    Vector2 lastScreen;
    ItemBehaviour item;
    AnimalBehaviour animal;
    Transform decorateObject;
    Vector3 offset;

    void Update()
    {
        bool held;
        Vector2 p;
        if (Input.touchCount > 0)
        {
            Touch t = Input.GetTouch(0);
            p = t.position;
            held = t.phase != TouchPhase.Ended;
        }
        else
        {
            p = Input.mousePosition;
            held = Input.GetMouseButton(0);
        }

        // Returns on the starting frame so Move only runs from the next frame, once lastScreen
        // holds a previous point.
        if (touch == null)
        {
            if (held && World.inGame && !World.instance.popupActive)
            {
                Begin(p);
            }
            return;
        }
        // The touch takes this frame's point before Move or End reads touch.pos.
        touch.touch.position = p;
        touch.updatePos();
        if (held)
        {
            Move(p);
        }
        else
        {
            End();
        }
        // Set after Move, so the pan compares the previous frame's point with this one.
        lastScreen = p;
    }

    void Begin(Vector2 p)
    {
        World w = World.instance;
        touch = new DorvaraTouch(p, w.gameCamera);
        lastScreen = p;
        // The UI items are tried before physics, so they win over a room object under the same
        // point.
        if (w.uiFoodBox.Grab(p))
        {
            item = w.uiFoodBox;
            return;
        }
        if (w.uiMilkBottle.Grab(p))
        {
            item = w.uiMilkBottle;
            return;
        }

        Collider2D c = Physics2D.OverlapPoint(touch.pos);
        Touchable t = c != null ? c.GetComponent<Touchable>() : null;
        if (t == null)
        {
            return;
        }
        GameObject go = t.gameObject;
        switch (t.type)
        {
            case TouchableTypes.Animal:
                animal = Touchable.Owner<AnimalBehaviour>(go);
                // A pet that refuses is dropped, which leaves every target null, so the drag pans
                // the camera instead.
                if (!animal.CanInteract())
                {
                    animal = null;
                    break;
                }
                // Keeps the grab point, so the pet does not jump to sit under the finger.
                offset = animal.transform.position - touch.pos;
                w.draggingAnimal = animal;
                w.isDraggingAnimal = true;
                break;
            case TouchableTypes.DecorateObject:
                decorateObject = t.decorateObject.transform;
                offset = decorateObject.position - touch.pos;
                // Up the screen is back into the room.
                offset.z = decorateObject.position.z - touch.pos.y;
                break;
            case TouchableTypes.Baby:
                Touchable.Owner<AnimalBabyBehaviour>(go).OnTouch(touch);
                break;
            case TouchableTypes.MindBubble:
                Touchable.Owner<MindBubble>(go).OnTouch(touch);
                break;
            case TouchableTypes.Toy:
                t.toy.OnTouch(touch);
                break;
            case TouchableTypes.Seesaw:
                Touchable.Owner<ToySeesaw>(go).OnTouch(touch);
                break;
            case TouchableTypes.Ball:
                Touchable.Owner<ToyBall>(go).OnTouch(touch);
                break;
            case TouchableTypes.Machine:
                // Machine.OnTouch does nothing by design; the machine's button starts the pairing.
                Touchable.Owner<Machine>(go).OnTouch(touch);
                break;
            case TouchableTypes.Gift:
                Touchable.Owner<Giftbox>(go).Touched();
                break;
            case TouchableTypes.Trash:
                // The trash leaves the list and the list is saved before the object is destroyed,
                // so it does not come back on load.
                w.listTrash.list.Remove(t.trashData);
                w.SaveTrash();
                World.coinsBar.AddCoins(t.trashData.coinAmount, go.transform.position);
                SoundController.instance.PlaySound(Sounds.CoinPickUp, 1, true, go.transform.position.x);
                Destroy(go);
                break;
        }
    }

    void Move(Vector2 p)
    {
        if (item != null)
        {
            if (item.held)
            {
                item.Drag(p);
            }
        }
        else if (animal != null)
        {
            // The pet keeps its own depth z; only x and y follow the finger.
            Vector3 pos = touch.pos + offset;
            pos.z = animal.transform.position.z;
            animal.transform.position = pos;
        }
        else if (decorateObject != null)
        {
            // x along the room, depth z with the finger's height; the floor gives y.
            World w = World.instance;
            Vector3 pos = decorateObject.position;
            // x stays 1 unit inside the walls, e.g. with roomWidthLeft 10 and roomWidthRight 8, x
            // stays between -9 and 7.
            pos.x = Mathf.Clamp(touch.pos.x + offset.x, -w.roomWidthLeft + 1, w.roomWidthRight - 1);
            // Depth is held between -1 and 3, and GetYFromZ then puts the object on the floor at
            // that depth.
            pos.z = Mathf.Clamp(touch.pos.y + offset.z, -1, 3);
            pos.y = w.GetYFromZ(pos.z);
            decorateObject.position = pos;
        }
        else
        {
            // Both points through the camera as it stands, so the floor follows the finger.
            Camera cam = World.instance.gameCamera;
            // Each point goes to world x; e.g. if the finger goes from world x 5 to 4, Move gets
            // 1.
            World.instance.camMovement.Move(cam.ScreenToWorldPoint(lastScreen).x - cam.ScreenToWorldPoint(p).x);
        }
    }

    void End()
    {
        if (item != null && item.held)
        {
            item.Release();
        }
        if (animal != null)
        {
            World.instance.draggingAnimal = null;
            World.instance.isDraggingAnimal = false;
            // The release gets the touch while it is still set, since the fields are cleared
            // below.
            World.OnAnimalRelease(animal, touch);
        }
        // Marked inactive before the field is cleared, as OnTouch handlers were given this same
        // object.
        touch.active = false;
        touch = null;
        item = null;
        animal = null;
        decorateObject = null;
    }
}
