/*
 * Tests the postcard mini-game in scene 5, entered from the room through TestGame.EnterGame and
 * read through PostcardController.instance. It covers which stickers start locked and how an
 * unlock survives a scene reload, and how the direction of a drag decides between stamping and
 * scrolling. It also covers choosing an adult recipient and saving the card image, and leaving
 * through Back with its single forced ad.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalneNor;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>Scene 5 as the host builds it: stickers, stamping, sending the card.</summary>
public class PostcardTests
{
    [Fact]
    public void FiveStickersAreFreeAndALockedOneIsUnlockedForGoodByItsAd()
    {
        TestGame.EnterGame(5);
        PostcardController pc = PostcardController.instance;
        // Stickers 0 to 4 start free and 5 to 9 start locked. Sticker 5's ad-lock overlay is
        // shown.
        Assert.Equal(new[] { false, false, false, false, false, true, true, true, true, true }, pc.stickerLocks);
        Assert.True(pc.stickerButtons[5].adLock.activeSelf);

        // Clicking locked sticker 7 unlocks it and hides its overlay.
        TestGame.Do("click Sticker(Clone)#7");
        Assert.False(pc.stickerLocks[7]);
        Assert.False(pc.stickerButtons[7].adLock.activeSelf);

        // Reloads scene 5 and reads pc again. Sticker 7 is still unlocked while 6 stays locked, so
        // unlocks are kept one sticker at a time.
        TestGame.Do("scene 5");
        pc = PostcardController.instance;
        Assert.False(pc.stickerLocks[7]);
        Assert.True(pc.stickerLocks[6]);
    }

    [Fact]
    public void AnUpwardDragStampsTheStickerOnReleaseASidewaysOneDoesNot()
    {
        TestGame.EnterGame(5);
        PostcardController pc = PostcardController.instance;
        // Where the stamp is at each Drag event the sticker gets.
        List<Vector3> held = new List<Vector3>();
        // An added Drag listener on sticker 0 records, for each drag event, the position of every
        // active stamp. An event with no stamp adds nothing.
        EventTrigger.Entry e = new EventTrigger.Entry { eventID = EventTriggerType.Drag };
        e.callback.AddListener(d => held.AddRange(Stamps().Select(g => g.transform.position)));
        Commands.Find("Sticker(Clone)#0").GetComponent<EventTrigger>().triggers.Add(e);

        // The scroll button sends the list gliding left.
        TestGame.Do("click ScrollRight");
        Assert.True(pc.stickers.localPosition.x < -300);
        // More than 20 records means a stamp existed through many drag events. The last one is
        // more than 3 units above the first, so the stamp followed the finger up, and it started
        // at z -6.
        TestGame.Do("drag Sticker(Clone)#0 640 600");
        Assert.True(held.Count > 20);
        Assert.True(held.Last().y > held[0].y + 3);
        Assert.Equal(-6, held[0].z);
        // Baked and gone once the finger lifted; the scroll stopped for it and is back on.
        Assert.Empty(Stamps());
        Assert.True(pc.scrollRect.enabled);
        // After the release the list has no x velocity left.
        Assert.Equal(0, pc.scrollRect.velocity.x);

        // A sideways drag makes no stamp: the list follows the finger.
        held.Clear();
        float x = pc.stickers.localPosition.x;
        // Dragging towards (1000, 80) records no stamp. The list instead moves more than 300 units
        // right.
        TestGame.Do("drag Sticker(Clone)#0 1000 80");
        Assert.Empty(held);
        Assert.True(pc.stickers.localPosition.x > x + 300);
    }

    /// <summary>
    /// Active objects carrying a PostcardStamp component. The component result counts as true only
    /// when it exists.
    /// </summary>
    static IEnumerable<GameObject> Stamps() => Engine.Objects().Where(g => g.activeInHierarchy && g.GetComponent<PostcardStamp>());

    [Fact]
    public void DoneSavesTheCardForTheChosenAdultAndReturnsToTheRoom()
    {
        // Starts without a scene, so the adult dog and newborn fox are saved in the new folder
        // before EnterGame relaunches on it.
        TestGame.Start();
        SavedData.SetInt("dog", (int)AnimalLifeTypes.Adult);
        SavedData.SetInt("fox", (int)AnimalLifeTypes.Newborn);
        SavedData.Save();
        TestGame.EnterGame(5, true);
        PostcardController pc = PostcardController.instance;
        TestGame.Do("click Send");
        // A refused click returns this message. The newborn fox cannot be chosen, and the dog
        // shows its adult sprite.
        Assert.Equal("fox is not clickable now", TestGame.Do("click fox"));
        PostcardRecipient dog = Commands.Find("dog").GetComponent<PostcardRecipient>();
        Assert.Same(dog.spriteAdult, dog.img.sprite);

        TestGame.Do("click dog");
        // The chosen recipient is stored as the enum's int value and shown in the card's recipient
        // image.
        Assert.Equal((int)AnimalTypes.dog, World.recipientAnimal);
        Assert.Same(dog.spriteAdult, pc.spriteRecipient.sprite);
        Assert.True(pc.btnDone.activeSelf);

        TestGame.Do("click Done");
        TestGame.Do("run 1");
        Assert.Equal(1, Engine.Scene);
        // The 2 by 2 size is replaced by LoadImage with the PNG's own size. So a width of 64 comes
        // from the Postcard.png written to the test data folder.
        Texture2D card = new Texture2D(2, 2);
        Assert.True(card.LoadImage(File.ReadAllBytes(Path.Combine(TestGame.DataPath, "Postcard.png"))));
        Assert.Equal(64, card.width);
    }

    [Fact]
    public void BackFadesOutThenShowsOneForcedAdAndReturnsToTheRoom()
    {
        TestGame.EnterGame(5);
        // Logged collects console output over both commands. Exactly one line may be "Ad forced",
        // and the game must end back in scene 1.
        string log = TestGame.Logged("click Back", "run 1");
        Assert.Single(log.Split('\n'), l => l.Trim() == "Ad forced");
        Assert.Equal(1, Engine.Scene);
    }
}
