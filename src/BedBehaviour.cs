using System;
using UnityEngine;

/// <summary>
/// A bed with a seat per Timer (each on a child of its seat). A pet put in a seat sleeps there, off,
/// for World.timersAdultSleep[id] of wall-clock time, then wakes, pays World.coinsAfterSleep[id]
/// coins and walks on, and the seat is free again.
/// </summary>
public class BedBehaviour : MonoBehaviour
{
    public Timer[] timers;
    public AnimalBehaviour[] sleepers;

    void Awake()
    {
        sleepers = new AnimalBehaviour[timers.Length];
    }

    public bool IsSeatEmpty(int seat)
    {
        return sleepers[seat] == null;
    }

    /// <summary>Lays the pet in the seat its bedSeatData names.</summary>
    public void BeginEquip(AnimalBehaviour animal)
    {
        int seat = animal.bedSeatData.seat;
        Timer timer = timers[seat];
        sleepers[seat] = animal;
        animal.enabled = false;
        animal.myCollider.enabled = false;
        // A pet dropped over a sleeper lands in the bed, not on the sleeper.
        animal.touchableCollider.enabled = false;
        animal.rb.isKinematic = true;
        animal.transform.SetParent(timer.transform.parent, true);
        animal.transform.position = timer.transform.parent.position;
        animal.PlayAnimation(animal.animList.Idle, true);
        animal.PlayAnimation(animal.animList.EyesClose, true);
        timer.targetTime = DateTime.Now.AddSeconds(World.instance.timersAdultSleep[animal.animalData.id]);
        timer.skipMinutes = 0;
        if (animal.bedSeatData.showTimer)
        {
            timer.Show();
        }
    }

    void Update()
    {
        for (int i = 0; i < timers.Length; i++)
        {
            AnimalBehaviour a = sleepers[i];
            if (a == null || !timers[i].IsDone())
            {
                continue;
            }
            sleepers[i] = null;
            timers[i].Hide();
            // Wakes on the floor in front of the bed.
            Transform t = a.transform;
            t.SetParent(World.instance.gameParent, true);
            Vector3 pos = t.position - Vector3.forward;
            pos.y = World.instance.GetYFromZ(pos.z);
            t.position = pos;
            a.enabled = true;
            a.touchableCollider.enabled = true;
            a.SetState(AnimalState.Walking);
            World.coinsBar.AddCoins(World.instance.coinsAfterSleep[a.animalData.id], pos);
            SoundController.instance.PlaySound(Sounds.CoinPickUp, 1, true, pos.x);
        }
    }
}
