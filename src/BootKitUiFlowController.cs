/*
 * Names for tech chips as the boot kit menu calls them. Each value is the chip's index in
 * TechChipData and in the saved tech-chip list of UserPersistentData.
 */
public class BootKitUiFlowController
{
    public enum BootKitChip
    {
        Techchip_InfiniteAmmo = 6
    }
}
