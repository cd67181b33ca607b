/*
 * Keeps the augments for five body slots; each entry carries a name, shop data and an isActive
 * flag. Start calls SetAugmentsActive to set those flags from the saved per-slot arrays. The
 * lookups then read only the flags: AugmentActive and GetAugmentActive search by name,
 * GetAugmentFromIndex by slot and saved index. Slots are searched in the order cortex, left arm,
 * right arm, left leg, right leg.
 */
using UnityEngine.Video;
using UnityEngine;

public class PlayerAugmentController : MonoBehaviour
{
	public static PlayerAugmentController main;
	
    private void Awake()
    {
        main = this;
    }
	
    //return true if the augment is on, false if it's off
    public bool AugmentActive(string augment) {
        foreach (var a in augmentsCortex) {
            if (a.augmentName == augment && a.isActive) {
                return true;
            }
        }
        foreach (var a in augmentsLeftArm)
        {
            if (a.augmentName == augment && a.isActive)
            {
                return true;
            }
        }
        foreach (var a in augmentsRightArm)
        {
            if (a.augmentName == augment && a.isActive)
            {
                return true;
            }
        }
        foreach (var a in augmentsLeftLeg)
        {
            if (a.augmentName == augment && a.isActive) {
                return true;
            }
        }
        foreach (var a in augmentsRightLeg)
        {
            if (a.augmentName == augment && a.isActive)
            {
                return true;
            }
        }
        return false;
    }
    //Category
    public enum Category
    {
        /// <summary>
        /// Declared in the same order as the slot numbers GetAugmentFromIndex takes: Cortex is 0
        /// and RightLeg is 4.
        /// </summary>
        Cortex,
        LeftArm,
        RightArm,
        LeftLeg,
        RightLeg
    }
    //Augment class

    [System.Serializable]
    public class Augment
    {
        public string augmentName;
        public string augmentShortDescription = "No Description";
        public string augmentDisplayName;
        public string augmentDescription;
        public Sprite icon;
        public int unlockPrice = 250;
        /// <summary>
        /// Index into this slot's saved array. SetAugmentsActive reads that array at this index, so
        /// the default -1 must be replaced for every listed augment.
        /// </summary>
        public int persistantDataIndex = -1;
        public bool isMajorAugment;
        public VideoClip tutorialVideo;
        public bool isActive;
    }

    /// <summary>
    /// SetAugmentsActive matches each array to its own saved array: cortex to the head data, the
    /// others to the same-named limb data.
    /// </summary>
    public Augment[] augmentsCortex;
    public Augment[] augmentsLeftArm;
    public Augment[] augmentsRightArm;
    public Augment[] augmentsLeftLeg;
    public Augment[] augmentsRightLeg;

    private void Start()
    {
        SetAugmentsActive();
    }

    public void SetAugmentsActive() {
        // Without saved data the method returns early, and each isActive keeps its serialized
        // value.
        if (UserPersistentData.upd == null)
        {
            return;
        }
        foreach (var a in augmentsCortex)
        {
            // Major augments count as active when the saved value is above 0, minor ones only when
            // it is above 1. A saved 1 turns a major augment on but leaves a minor one off.
            if (UserPersistentData.upd.upd_core.upd_augments_head[a.persistantDataIndex] > (a.isMajorAugment ? 0 : 1))
            {
                a.isActive = true;
            }
            else
            {
                a.isActive = false;
            }
        }
        foreach (var a in augmentsLeftArm)
        {
            if (UserPersistentData.upd.upd_core.upd_augments_leftArm[a.persistantDataIndex] > (a.isMajorAugment ? 0 : 1))
            {
                a.isActive = true;
            }
            else
            {
                a.isActive = false;
            }
        }
        foreach (var a in augmentsRightArm)
        {
            if (UserPersistentData.upd.upd_core.upd_augments_rightArm[a.persistantDataIndex] > (a.isMajorAugment ? 0 : 1))
            {
                a.isActive = true;
            }
            else
            {
                a.isActive = false;
            }
        }
        foreach (var a in augmentsLeftLeg)
        {
            if (UserPersistentData.upd.upd_core.upd_augments_leftLeg[a.persistantDataIndex] > (a.isMajorAugment ? 0 : 1))
            {
                a.isActive = true;
            }
            else
            {
                a.isActive = false;
            }
        }
        foreach (var a in augmentsRightLeg)
        {
            if (UserPersistentData.upd.upd_core.upd_augments_rightLeg[a.persistantDataIndex] > (a.isMajorAugment ? 0 : 1))
            {
                a.isActive = true;
            }
            else
            {
                a.isActive = false;
            }
        }
    }

    /// <summary>
    /// Same search as AugmentActive, except that the name chegg always reports true.
    /// </summary>
    public bool GetAugmentActive(string useName)
    {
        if (useName == "chegg") {
            return true;
        }
        foreach (Augment augment in augmentsCortex)
        {
            if (useName == augment.augmentName && augment.isActive)
            {
                return true;
            }
        }
        foreach (Augment augment in augmentsLeftArm)
        {   
            if (useName == augment.augmentName && augment.isActive)
            {
                return true;
            }
        }
        foreach (Augment augment in augmentsRightArm)
        {
            if (useName == augment.augmentName && augment.isActive)
            {
                return true;
            }
        }
        foreach (Augment augment in augmentsLeftLeg)
        {
            if (useName == augment.augmentName && augment.isActive)
            {
                return true;
            }
        }
        foreach (Augment augment in augmentsRightLeg)
        {
            if (useName == augment.augmentName && augment.isActive)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// c picks the slot (0 to 4, as in Category). The first augment in that slot whose
    /// persistantDataIndex equals index is returned, or null when none matches or c is outside 0 to
    /// 4.
    /// </summary>
    public Augment GetAugmentFromIndex(int c, int index) {
        foreach (Augment augment in augmentsCortex)
        {
            if (augment.persistantDataIndex == index && c == 0){
                return augment;
            }
        }
        foreach (Augment augment in augmentsLeftArm)
        {
            if (augment.persistantDataIndex == index && c == 1)
            {
                return augment;
            }
        }
        foreach (Augment augment in augmentsRightArm)
        {
            if (augment.persistantDataIndex == index && c == 2)
            {
                return augment;
            }
        }
        foreach (Augment augment in augmentsLeftLeg)
        {
            if (augment.persistantDataIndex == index && c == 3)
            {
                return augment;
            }
        }
        foreach (Augment augment in augmentsRightLeg)
        {
            if (augment.persistantDataIndex == index && c == 4)
            {
                return augment;
            }
        }
        return null;
    }
}
