/*
 * Event kinds parsed by exact name from the EventType tag.
 */
namespace MoneyRunner
{
    public enum EventType
    {
        goal,
        gameOver,
        teleportPlayer,
        spawnItems,
        spawnEnemies,
        deleteBlocks,
        addBlocks,
        triggerLevelFlag,
        triggerGameFlag
    }
}
