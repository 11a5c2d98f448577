namespace Assets.Scripts.Controllers.CraftResources
{
    public class WorldItemConditionSwitcher : WorldItem
    {
        public string Condition;
        public bool ValueToSet;

        /// <summary>
        /// Always stores true for the named condition in the save state.
        /// </summary>
        public void ActivateCondition()
        {
            _gameManager.SaveLoadManager.SetConditionState(Condition, true);
        }
    }
}
