namespace Assets.Scripts.Controllers.CraftResources
{
    public class WorldItemConditionSwitcher : WorldItem
    {
        public string Condition;
        public bool ValueToSet;

        /// <summary>
        /// Stores ValueToSet for the named condition in the save state.
        /// </summary>
        public void ActivateCondition()
        {
            _gameManager.SaveLoadManager.SetConditionState(Condition, ValueToSet);
        }
    }
}
