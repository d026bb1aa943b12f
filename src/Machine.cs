/*
 * Runs the two-pod matching machine. Animals dropped into the pods are looked up in
 * MatchingScheme, and the machine plays a correct or wrong animation. A tap on a correct pair
 * starts a two-second run that frees both animals and spawns an egg of the result type. Pod
 * occupancy is tracked by the animal1/animal2 references and by disabling each pod's BoxCollider2D
 * while it is full. Update polls whether either animal has left its pod and drives the run timer.
 * A running match is saved in SavedData so Start can restore it and finish it after a reload.
 */
using CalneNor;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class Machine : MonoBehaviour
{
	public Timer timer;
	public Transform pod1Snap;
	public Transform pod2Snap;

	public Transform transformClouds;
	AnimalBehaviour animal1;
	AnimalBehaviour animal2;

	public Spine.Unity.AnimationReferenceAsset machineIdle;
	public Spine.Unity.AnimationReferenceAsset machineIdleQuestionMark;
	public Spine.Unity.AnimationReferenceAsset machineCorrect;
	public Spine.Unity.AnimationReferenceAsset machineWrong;
	public Spine.Unity.AnimationReferenceAsset machineProcessing;

	private SpineAni machineIdleAni;
	private SpineAni machineIdleQuestionMarkAni;
	private SpineAni machineCorrectAni;
	private SpineAni machineWrongAni;
	private SpineAni machineProcessingAni;

	public Spine.Unity.SkeletonAnimation machineSpineObj;
	SpineAnimationsController animator;

	[HideInInspector]
	public MachineResults result;

	AnimalTypes matchingResult;

	float cloudsHideTimer;

	public Hint tapHint;
	public PopupMatchingHint matchingHint;

	void Start()
	{
		tapHint.Disable();

		Vector3 newPos;
		newPos = transform.position;
		newPos.y = World.instance.GetYFromZ(newPos.z);
		transform.position = newPos;

		result = MachineResults.Waiting;
		machineSpineObj.Initialize(false);
		InitAnimations();

		transformClouds.gameObject.SetActive(false);

		if (SavedData.GetInt("MatchingMachineActive", 0) == 1)
		{

			// working is set before the animals are put back, so the restored run resumes in
			// Update without another tap; displayResult sets result from the restored pair.
			working = true;

			// FindAnimalByID may return null if a creature is gone; that pod then stays empty, and
			// Update cancels a run whose pods are not both full.
			animal1 = World.instance.FindAnimalByID(SavedData.GetInt("MatchingAnimal1", 0));
			animal2 = World.instance.FindAnimalByID(SavedData.GetInt("MatchingAnimal2", 0));

			if (animal1 != null)
			{
				putAnimalInPod1(animal1);
			}

			if (animal2 != null)
			{
				putAnimalInPod2(animal2);
			}

			displayResult();
		}
		else
		{
			timer.Hide();
		}
		
		SetMachineIdleAnim();
	}

	private void InitAnimations()
	{
		animator = new SpineAnimationsController(machineSpineObj);

		// Each AddRef returns the handle that PlayAni later takes to switch the machine animation.
		machineIdleAni = animator.AddRef(machineIdle, 0);
		machineIdleQuestionMarkAni = animator.AddRef(machineIdleQuestionMark, 0);
		machineCorrectAni = animator.AddRef(machineCorrect, 0);
		machineWrongAni = animator.AddRef(machineWrong, 0);
		machineProcessingAni = animator.AddRef(machineProcessing, 0);
	}

	public Vector3 getPod1Pos()
	{
		return pod1Snap.transform.position;
	}

	public Vector3 getPod2Pos()
	{
		return pod2Snap.transform.position;
	}

	public bool isPod1Ocupied()
	{
		return animal1 != null;
	}

	public bool isPod2Ocupied()
	{
		return animal2 != null;
	}

	public void putAnimalInPod1(AnimalBehaviour animal)
	{
		animal1 = animal;
		animal.PutInside(getPod1Pos());
		
		displayResult();
		// Disabling the pod collider marks the pod as full; machinePod is stored so Update can
		// re-enable the right collider when the animal leaves.
		pod1Snap.gameObject.GetComponent<BoxCollider2D>().enabled = false;
		animal.machinePod = pod1Snap.gameObject;
		
		SoundController.instance.PlaySound(Sounds.AnimalDrop, 1, true, transform.position.x);
	}

	public void putAnimalInPod2(AnimalBehaviour animal)
	{
		animal.rb.isKinematic = true;
		animal2 = animal;
		animal.PutInside(getPod2Pos());

		displayResult();
		pod2Snap.gameObject.GetComponent<BoxCollider2D>().enabled = false;
		animal.machinePod = pod2Snap.gameObject;
		SoundController.instance.PlaySound(Sounds.AnimalDrop, 1, true, transform.position.x);
	}

	public void OnTouch(DorvaraTouch _touch)
	{

	}

	void displayResult()
	{
		if (animal1 != null && animal2 != null)
		{
			// The pair is correct only when it has a combination and that result animal does not
			// exist in the world yet; a pair whose result already exists counts as wrong.
			matchingResult = MatchingScheme.instance.TryMatch(animal1.animalData.type, animal2.animalData.type);
			if (matchingResult != AnimalTypes.None && !World.instance.AnimalExists(matchingResult))
			{
				// Shows the result egg by setting the "eggs" slot attachment named after the
				// result type; the empty-pod branch clears it with null.
				machineSpineObj.skeleton.SetAttachment("eggs", matchingResult.ToString());
				tapHint.Enable();
				SetResultCorrect();
			}
			else
			{
				SetResultWrong();
			}
		}
		else
		{
			tapHint.Disable();
			machineSpineObj.skeleton.SetAttachment("eggs", null);
			SetMachineIdleAnim();
		}
	}

	public void SetMachineIdleAnim()
	{
		// The question-mark idle plays only when CanMatch is false and CanMatchOptional is true;
		// every other case uses the plain idle.
		if (matchingHint.CanMatch())
		{
			animator.PlayAni(machineIdleAni, true);
		}
		else if (matchingHint.CanMatchOptional())
		{
			animator.PlayAni(machineIdleQuestionMarkAni, true);
		}
		else
		{

			animator.PlayAni(machineIdleAni, true);
		}
	}

	void SetResultWrong()
	{
		animator.PlayAni(machineWrongAni, true);
		result = MachineResults.Wrong;
		SoundController.instance.PlaySound(Sounds.MachineNegative);

		// A wrong pair brings up the hint only for the optional hint popup.
		if (matchingHint.popupType == PopupType.OptionalHint)
		{
			matchingHint.TryShowHint();
		}
	}

	void SetResultCorrect()
	{

		animator.PlayAni(machineCorrectAni, true);
		result = MachineResults.Correct;
		SoundController.instance.PlaySound(Sounds.MachineApprove);
	}
	public bool working;
	public void BeginMatching()
	{
		// Taps during a run are ignored until Update finishes it.
		if (working)
		{
			return;
		}

		if (animal1 != null && animal2 != null)
		{

			// Only a pair judged correct by displayResult can start a run; result goes back to
			// Waiting once it starts.
			if (result == MachineResults.Correct)
			{
				animal1.touchableCollider.enabled = false;
				animal2.touchableCollider.enabled = false;

				StartTimer();
				result = MachineResults.Waiting;
				working = true;

				SoundController.instance.PlaySound(Sounds.MachineClick);
				SoundController.instance.PlaySound(Sounds.MachineWorking);
			}
			else
			{
				// A pending cooldown is cleared so the hint can show right away after a wrong or
				// incomplete tap.
				if (matchingHint.state == PopupState.CoolDown)
				{
					matchingHint.state = PopupState.Inactive;
				}
				matchingHint.TryShowHint();
			}
		}
		else
		{
			if (matchingHint.state == PopupState.CoolDown)
			{
				matchingHint.state = PopupState.Inactive;
			}
			matchingHint.TryShowHint();
		}

	}
	float workingTime = 2;
	float workingTimer;
	void StartTimer()
	{
		if (animal1 != null && animal2 != null)
		{
			animator.PlayAni(machineProcessingAni, true);

			// Saving the flag and both animal ids lets Start rebuild the pods and finish the run
			// after a reload.
			SavedData.SetInt("MatchingMachineActive", 1);
			SavedData.SetInt("MatchingAnimal1", animal1.animalData.id);
			SavedData.SetInt("MatchingAnimal2", animal2.animalData.id);

			tapHint.Disable();

			matchingHint.Hide();
		}
	}

	public void Remove()
	{
		// Drops only the pod 1 reference; the pod collider and display are left as they are.
		animal1 = null;
	}

	void Update()
	{
		// An animal whose state is no longer InPod has left its pod, so the pod collider is
		// re-enabled, the reference cleared and the display refreshed.
		if (animal1 != null && animal1.state != AnimalState.InPod)
		{
			animal1.machinePod.GetComponent<BoxCollider2D>().enabled = true;
			animal1 = null;
			displayResult();
		}

		if (animal2 != null && animal2.state != AnimalState.InPod)
		{
			animal2.machinePod.GetComponent<BoxCollider2D>().enabled = true;
			animal2 = null;
			displayResult();
		}

		if (animal1 != null && animal2 != null)
		{
			if (working)
			{
				workingTimer += Time.deltaTime;
			}

			// When the run finishes, the pods reopen and both animals get their colliders and
			// physics back and walk. The egg is spawned with the result computed while both pods
			// were full.
			if (working && workingTimer >= workingTime)
			{
				matchingHint.BeginCoolDown();
				tapHint.Disable();

				workingTimer = 0;
				animal1.machinePod.GetComponent<BoxCollider2D>().enabled = true;
				animal2.machinePod.GetComponent<BoxCollider2D>().enabled = true;
				animal1.touchableCollider.enabled = true;
				animal2.touchableCollider.enabled = true;
				animal1.SetState(AnimalState.Walking);
				animal2.SetState(AnimalState.Walking);

				animal1.myCollider.enabled = true;
				animal1.rb.useGravity = true;
				animal1.rb.isKinematic = false;

				animal2.myCollider.enabled = true;
				animal2.rb.isKinematic = false;
				animal2.rb.useGravity = true;

				animal1 = animal2 = null;

				Vector3 pos = transform.position;
				pos.x = World.instance.GetEggXPos();
				pos.z = -0.5f;
				pos.y = World.instance.GetYFromZ(pos.z);

				AnimalData newData = new AnimalData();
				newData.Init(matchingResult, AnimalLifeTypes.Egg);

				// The egg takes the current id and the counter advances. With animalId 7, the
				// egg's id and the "<type>Number" entry are 7, and "AnimalId" is saved as 8; the
				// analytics events below also report 8.
				SavedData.SetInt(matchingResult + "Number", World.instance.animalId);
				newData.id = World.instance.animalId++;
				SavedData.SetInt("AnimalId", World.instance.animalId);
				
				AnalyticsWrapper.TrackEventOnce("UsedMatchingMachine", "Used Matching Machine", World.instance.animalId.ToString());
				GoogleAnalytics.TrackEvent("Used Matching Machine", World.instance.animalId.ToString());

				Instantiate(World.instance.prefabAnimalBaby, pos, Quaternion.identity, World.instance.gameParent).GetComponent<AnimalBabyBehaviour>().SetAnimalData(newData);

				// Clearing working and the saved flag ends the run, and MatchingCount keeps a
				// total of finished runs.
				working = false;

				SetMachineIdleAnim();

				SavedData.SetInt("MatchingMachineActive", 0);
				SavedData.SetInt("MatchingCount", SavedData.GetInt("MatchingCount", 0) + 1);

				matchingHint.TryShowHint();
			}
		}
		else if (working)
		{
			// A pod emptied during the run: it is cancelled, so the machine can be used again.
			working = false;
			workingTimer = 0;
			SavedData.SetInt("MatchingMachineActive", 0);
		}
	}
}
