/*
 * A player whose per-turn Execute does nothing, so it adds no actions of its own.
 */
namespace DefaultNamespace
{
    public class PhysicalPlayer : Player
    {
        internal PhysicalPlayer(PlayerNumber number) : base(number)
        {
            playerNum = number;
        }
        internal override void Execute()
        {
        }
    }
}
