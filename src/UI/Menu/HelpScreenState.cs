namespace Assets.Scripts.UI.Menu
{
    /// <summary>
    /// The level the help browser shows: categories, a category's topics, or one topic.
    /// </summary>
    public enum HelpScreenState
    {
        Categories,
        Items,
        SelectedItem
    }
}
