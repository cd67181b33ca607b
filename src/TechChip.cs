/*
 * Names for tech chips. Each value is the chip's index in TechChipData and in the saved
 * tech-chip list of UserPersistentData.
 */
public class TechChip
{
    public enum TechChips
    {
        Gunslinger = 7
    }

    public enum ChipName
    {
        IMustKill = 1,
        StockpilePlus = 7
    }
}
