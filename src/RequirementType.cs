/*
 * Requirement kinds parsed by exact name from a RequirementType tag.
 */
namespace MoneyRunner
{
    public enum RequirementType
    {
        levelFlag,
        gameFlag
    }
}
