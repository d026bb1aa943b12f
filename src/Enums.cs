// The game's enums. Values are saved as ints or index inspector arrays, so members keep their
// declaration order; the first member is the default of an unset field.

public enum AdState { None, Show, Complete }
public enum AnimalBabyEatState { None, Eating, EatingEnd, Sleep }
public enum AnimalBabyState { AwakeStarving, CanInteract, ShowAffection, CanGrow }
public enum AnimalBabyStatus { Idle, Hungry, Eat, Sleep }
public enum AnimalDialogState { Dismissed, InProgress, Completed }
// Egg and Newborn come back as babies, Adult and up as pets; Nested marks "never saved", Null "not found".
public enum AnimalLifeTypes { Egg, Newborn, Adult, Nested, Null }
public enum AnimalState { Walking, Talking, InPod, PhysicsTakeOver }
// Names are skins and save keys; None (no skeleton, no save) stays last.
public enum AnimalTypes { cat, dog, bunny, fox, owl, panda, None }
public enum AnimationCurves { Linear, Bounce }
public enum BasketballAnimalState { Init, Ready, MoveToTarget, InAir, AddToRow, RemoveFromScreen, MoveOffScreen, Removed }
// ToyTrampoline picks 0..3 only, so Rotate720 is never drawn.
public enum BonusAction { None, Rotate180, Rotate360, RotateNegative360, Rotate720 }
public enum DialogAction { Animation, Emoji }
public enum DialogType { Short, Long }
public enum Direction { Left, Right }
public enum EquipType { Auto, Force }
public enum GamesList { Jumper, Drawing, Basketball, Postcard }
public enum GiftboxType { Coins, ItemLevel, MatchingMachine, JumperReward }
public enum HintState { Disable, Enable, Destroy }
public enum HintType { Time, HintTap }
public enum LerpPositionState { Delay, Random }
public enum LerpState { Neutral, Lerp, Delay, RandomScale }
public enum MachineResults { Waiting, Correct, Wrong }
public enum MindBubbleDisplayState { Hide, Show }
public enum MindBubbleEmoji { Heart, Smile, Star, Note }
public enum MindBubbleState { Hidden, Shown }
// Indexes MindBubble.icons; MindBubble.SetBubbleType maps Eating and GotAffection to Communicate.
public enum MindBubbleType { Feed, AdultFeed, Hungry, GrowUp, Eating, GotAffection, Communicate }
public enum NotificationState { Disabled, Enabled }
public enum NotificationType { NewGame, NewItem }
public enum Popups { WatchAdGetCoins, AdSkipEggHatching, AdToSkipMatching, BonusCoins, MatchingMachine, Shop, Games, PrivacyPolicy }
public enum PopupState { Inactive, BeginShow, Active, BeginHide, CoolDown }
public enum PopupType { Hint, OptionalHint }
// Build indices of the scenes.
public enum Scenes { Loader, Game, Jumper, Drawing, Basketball, Postcard }
// In the order of World.shopItems.
public enum ShopItem { DogEgg, BunnyEgg, FoxEgg, OwlEgg, PandaEgg, Seesaw, Skate, Slide, Trampoline, Treadmill, Ball, Bed, Machine }
public enum Sounds
{
    AnimalBirthday, AnimalConversation, AnimalDrop, AnimalJump, AnimalYaaYY, BabyEating, BallHit, BoxOpen,
    ButtonClick, ButtonExit, Buy, CoinPickUp, EggCrack, EggHatch, JumperFallDown, MachineApprove,
    MachineClick, MachineNegative, MachineWorking, NotEnough, SlideDown, TrampolineHit, TreadmillTurnOn
}
public enum SpawnType { Animal, Toy, ToyNoDecorate, Bed, MatchingMachine }
// How TouchController hands on a touch; None takes no taps (beds, pods).
public enum TouchableTypes { None, Animal, Baby, MindBubble, Toy, Seesaw, Ball, Machine, Gift, Trash, DecorateObject }
public enum TouchGesture { None, Swipe }
public enum ToyState { Removed, Equipped }
public enum ToyType { Seesaw, Skate, Slide, Trampoline, Treadmill, Ball }
public enum Track { None, Jumper, Basketball }
// Prefab indices of World.prefabsTrash; Picture is never spawned at random.
public enum TrashType { Bone, Paper, Picture, Sock }
public enum WaitingSide { Left, Right }
