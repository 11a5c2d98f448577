namespace Assets.Scripts.Models.Animals
{
    /// <summary>
    /// What an animal's AI is doing.
    /// </summary>
    public enum AnimalState
    {
        Idle,
        Walk,
        Run,
        Attack
    }
}
