/*
 * Builds scene 5 around a PostcardController: a game camera, a disabled card camera that renders
 * into a 64×40 texture saved by PostcardSave, ten sticker sprites with lock flags, stamp and
 * sticker prefabs, and a canvas holding the sticker scroller, one send-to button per pet species,
 * Send, Done, Back and a fade. PostcardState reports the stickers and their locks, the stamps
 * held, the scroll motion, which pets can be chosen, the recipient and the size of the saved PNG.
 */
using System.IO;
using System.Linq;
using System.Text;
using CalneNor;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>Scene 5: the postcard. Stickers are stamped onto a card, which is sent to an adult pet.</summary>
public static class PostcardScene
{
    public static void Build()
    {
        PostcardController pc = global::Build.Add<PostcardController>("PostcardController");
        pc.gameCam = global::Build.Camera("GameCamera", 5, 0, 0, -10, true);
        // The card camera renders only when told (each stamp, the recipient, the save) into a small texture.
        pc.drawCam = global::Build.Camera("DrawCamera", 2.5f, 0, 1, -10, false);
        pc.drawCam.enabled = false;
        // The texture's 64×40 must match imageWidth and imageHeight below, which are what the
        // saver is told.
        pc.drawCam.targetTexture = pc.postcardRT = new RenderTexture(64, 40, 24);
        // Unity sends OnPreRender to the rendering camera's object, so the saver sits on the game camera.
        pc.save = pc.gameCam.gameObject.AddComponent<PostcardSave>();
        pc.save.cam = pc.drawCam;
        pc.save.imageWidth = 64;
        pc.save.imageHeight = 40;
        // The recipient sprite starts hidden.
        pc.spriteRecipient = global::Build.Add<SpriteRenderer>("Recipient", null, 1.2f, 0.6f, -5);
        pc.spriteRecipient.gameObject.SetActive(false);

        pc.stickerSprites = new Sprite[10];
        for (int i = 0; i < pc.stickerSprites.Length; i++)
        {
            pc.stickerSprites[i] = global::Build.Sprite(24, 24);
        }
        // One lock flag per sticker, all false at first; PostcardState indexes this array by a
        // button's index, so both arrays must stay the same length.
        pc.stickerLocks = new bool[pc.stickerSprites.Length];

        Transform prefabs = global::Build.Prefabs();
        GameObject stamp = global::Build.Obj("Stamp", prefabs);
        stamp.AddComponent<SpriteRenderer>();
        stamp.AddComponent<PostcardStamp>();
        pc.prefabStickerStamp = stamp;
        Button b = global::Build.Button("Sticker", prefabs);
        b.gameObject.AddComponent<EventTrigger>();
        b.gameObject.AddComponent<ScrollRectFix>();
        PostcardSticker ps = b.gameObject.AddComponent<PostcardSticker>();
        ps.img = b.image;
        ps.btn = b;
        ps.adLock = global::Build.Image("Lock", b.transform).gameObject;
        pc.prefabSticker = b.gameObject;

        // Screen-space canvas: one unit a pixel from the screen's middle, so `tap NAME` hits it.
        Canvas canvas = global::Build.Canvas();
        // With a 1080-pixel-high screen the scale is about 0.00926, so the canvas's 1080 units
        // span 10 world units.
        canvas.transform.localScale = Vector3.one * (10f / Screen.height);
        Transform c = canvas.transform;
        pc.goStickers = global::Build.UI<RectTransform>("StickerPanel", c, 0, -280).gameObject;
        pc.scrollRect = global::Build.UI<ScrollRect>("StickerScroll", pc.goStickers.transform);
        pc.stickers = pc.scrollRect.content = global::Build.UI<RectTransform>("Stickers", pc.scrollRect.transform);
        // Scrolls only sideways; the two arrow buttons sit 580 units either side of the panel's
        // centre.
        pc.scrollRect.vertical = false;
        global::Build.Button("ScrollLeft", pc.goStickers.transform, pc.ScrollLeft).transform.localPosition = new Vector3(-580, 0);
        global::Build.Button("ScrollRight", pc.goStickers.transform, pc.ScrollRight).transform.localPosition = new Vector3(580, 0);

        // Shares the sticker panel's spot and starts hidden, so only one of the two rows shows at
        // a time.
        pc.goSendTo = global::Build.UI<RectTransform>("SendTo", c, 0, -280).gameObject;
        // One button per species between value 0 and None, both excluded.
        pc.btnsPets = new Button[(int)AnimalTypes.None - 1];
        for (int i = 0; i < pc.btnsPets.Length; i++)
        {
            // Button i sends to AnimalTypes i + 1 (PostcardController.SendTo).
            Button pet = pc.btnsPets[i] = global::Build.Button(((AnimalTypes)(i + 1)).ToString(), pc.goSendTo.transform);
            // Buttons are spaced 200 apart starting at −400: −400, −200, 0, and so on.
            pet.transform.localPosition = new Vector3(-400 + 200 * i, 0);
            PostcardRecipient r = pet.gameObject.AddComponent<PostcardRecipient>();
            r.img = pet.image;
            // PostcardState flags a pet as adult when its button's image holds exactly this
            // sprite.
            r.spriteAdult = global::Build.Sprite(48, 48);
            r.animalName = pet.name;
        }
        pc.goSendTo.SetActive(false);

        // Send and Done share one position; Done starts hidden.
        pc.btnSend = global::Build.Button("Send", c, pc.Send).gameObject;
        pc.btnSend.transform.localPosition = new Vector3(560, 300);
        pc.btnDone = global::Build.Button("Done", c, pc.Done).gameObject;
        pc.btnDone.transform.localPosition = new Vector3(560, 300);
        pc.btnDone.SetActive(false);
        global::Build.Button("Back", c, pc.Back).transform.localPosition = new Vector3(-560, 300);
        pc.imgFade = global::Build.Image("Fade", c);
        global::Build.Sound();
    }

}

public static partial class Commands
{
    static partial void PostcardState(StringBuilder s)
    {
        PostcardController p = PostcardController.instance;
        if (p != null && p.stickerButtons != null)
        {
            s.AppendLine("stickers (Sticker(Clone)#N): " + string.Join(" ", p.stickerButtons.Select(b => b.index + (p.stickerLocks[b.index] ? " locked" : " free"))));
            // Counts every active object in the scene that carries a PostcardStamp.
            s.AppendLine("stamps held (baked into the card on release): " + Engine.Objects().Count(g => g.activeInHierarchy && g.GetComponent<PostcardStamp>() != null)
                + "; scroll " + (p.scrollRect.enabled ? "on" : "off") + ", velocity " + p.scrollRect.velocity.x + ", list at x " + p.stickers.localPosition.x.ToString("0"));
            s.AppendLine("pets: " + string.Join(", ", p.btnsPets.Select(b => b.name + (b.interactable ? " choosable" : " not grown")
                + (b.image.sprite == b.GetComponent<PostcardRecipient>().spriteAdult ? " (adult)" : ""))));
        }
        string png = Application.persistentDataPath + "/Postcard.png";
        // A negative recipientAnimal means nobody has been chosen; the line prints when either the
        // controller or a chosen recipient exists.
        if (p != null || World.recipientAnimal >= 0)
        {
            s.AppendLine("postcard to: " + (World.recipientAnimal < 0 ? "nobody yet" : ((AnimalTypes)World.recipientAnimal).ToString())
                + (File.Exists(png) ? "; Postcard.png " + new FileInfo(png).Length + " bytes" : ""));
        }
    }
}
