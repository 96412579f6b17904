/*
 * The kind of a sentence: Nothing for one that is no fallacy, else the fallacy it commits, in the
 * order GameManager.EnableFallacies reads the level's flags.
 */
public enum FallacyType
{
    Nothing,
    BlackOrWhite,
    Bandwagon,
    PersonalIncredulity,
    TuQuoque,
    FalseCause
}
