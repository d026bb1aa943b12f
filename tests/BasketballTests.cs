/*
 * Plays scene 4's basketball game with TestGame commands. Game seeds saved life stages, enters the
 * scene and runs one second until the cat waits at the cannon. The tests then tap to launch and
 * fire trigger and collision events by object name. They read the controller's queue, level,
 * reward and cannon pet along with the saved coin count.
 */
using System.Linq;
using CalneNor;
using UnityEngine;
using Xunit;

/// <summary>Scene 4: the adult pets queue for the cannon, score for coins, or miss and leave.</summary>
public class BasketballTests
{
    // Two adults and a baby (who stays home); scene 4 runs until the cat waits on the cannon.
    static BasketballGameController Game()
    {
        TestGame.Start();
        // With these saved stages only the cat and dog join the queue, as the first test asserts.
        // The fox stays out.
        SavedData.SetInt("cat", 2);
        SavedData.SetInt("dog", 3);
        SavedData.SetInt("fox", 1);
        TestGame.Do("scene 4");
        TestGame.Do("run 1");
        return BasketballGameController.instance;
    }

    /// <summary>
    /// Looks the pet up by the same object name that the queue reports.
    /// </summary>
    static BasketballAnimal Pet(string name) => Commands.Find(name).GetComponent<BasketballAnimal>();

    /// <summary>
    /// Gives the queue as names, front first, for comparing with expected arrays.
    /// </summary>
    static string[] Queue(BasketballGameController game) => game.gamePlayAnimals.Select(a => a.name).ToArray();

    [Fact]
    public void TheAdultsQueueAndTheFirstWaitsOnTheCannonToTheMusic()
    {
        BasketballGameController game = Game();
        Assert.Equal(new[] { "cat", "dog" }, Queue(game));
        Assert.Equal(BasketballAnimalState.Ready, Pet("cat").state);
        // The waiting pet stands at the cannon's x. The next pet waits beyond the camera's left
        // edge, and half the visible width is orthographicSize times aspect.
        Assert.Equal(game.cannon.position.x, Pet("cat").transform.position.x);
        Assert.True(Pet("dog").transform.position.x < -Camera.main.orthographicSize * Camera.main.aspect);
        Assert.Equal("BasketballMusic", MusicController.instance.sourceMusic.clip.name);
    }

    [Fact]
    public void ABasketThenTheRewardPaysAndThePetRejoinsTheEndOfTheQueue()
    {
        BasketballGameController game = Game();
        int coins = game.reward.coinValue;
        // A screen tap launches the pet that is waiting on the cannon.
        TestGame.Do("tap 900 500");
        // The reward alone pays nothing: a basket must come first in the same flight.
        TestGame.Do("trigger cat reward");
        Assert.Equal(0, SavedData.GetInt("Coins", 0));
        // A large basket in this flight makes the following reward trigger pay reward.coinValue
        // into the saved coins.
        TestGame.Do("trigger cat basketLarge");
        TestGame.Do("trigger cat reward");
        Assert.Equal(coins, SavedData.GetInt("Coins", 0));
        // The collected reward hides, and the level stays 0 until the pet lands.
        Assert.False(game.reward.gameObject.activeSelf);
        Assert.Equal(0, game.level);

        // Landing after a scored flight raises the level to 1 and shows the reward again. It also
        // moves the cat behind the dog, who takes the cannon.
        TestGame.Do("collide cat Ground");
        Assert.Equal(1, game.level);
        Assert.True(game.reward.gameObject.activeSelf);
        Assert.Equal(new[] { "dog", "cat" }, Queue(game));
        Assert.Equal(Pet("dog"), game.cannonAnimal);
    }

    [Fact]
    public void AMissOnTheGroundWalksOffOneThroughAWallIsGoneAndTheLastEndsTheGame()
    {
        BasketballGameController game = Game();
        TestGame.Do("tap 900 500");
        // Landing without a basket sends the cat walking off, and Back refuses clicks while it
        // goes.
        TestGame.Do("collide cat Ground");
        Assert.Equal(BasketballAnimalState.MoveOffScreen, Pet("cat").state);
        Assert.Equal("Back is not clickable now", TestGame.Do("click Back"));
        // Six seconds let the cat walk off and drop out of the queue. The dog then waits ready at
        // the cannon.
        TestGame.Do("run 6");
        Assert.Equal(new[] { "dog" }, Queue(game));
        Assert.Equal(BasketballAnimalState.Ready, Pet("dog").state);

        TestGame.Do("tap 900 500");
        // Leaving through the right wall removes the dog at once. With the queue empty, Back works
        // again and returns to scene 1.
        TestGame.Do("trigger dog RightWallTrigger exit");
        Assert.Empty(game.gamePlayAnimals);
        Assert.Equal("ok", TestGame.Do("click Back"));
        Assert.Equal(1, Engine.Scene);
    }

    [Fact]
    public void TheShadowShrinksAsThePetRisesInFlight()
    {
        Game();
        TestGame.Do("tap 900 500");
        BasketballAnimal cat = Pet("cat");
        Transform shadow = cat.shadow.transform;
        // The shadow's x scale is read before the cat is moved three units higher. After the move
        // the scale must be smaller.
        float low = shadow.localScale.x;
        TestGame.Do("move cat " + cat.transform.position.x + " " + (cat.transform.position.y + 3));
        Assert.True(shadow.localScale.x < low);
    }
}
