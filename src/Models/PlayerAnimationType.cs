namespace Assets.Scripts.Models
{
    /// <summary>
    /// The player's animation, sent to other players as an int; Idle is 0.
    /// </summary>
    public enum PlayerAnimationType
    {
        Idle,
        Walk,
        Run,
        MeleeAttack,
        Jump,
        BowAttack,
        ColtAttack
    }
}
