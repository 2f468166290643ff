using Common.Managers.States;

namespace Common.Waterfall
{
    /// <summary>
    /// The context an ad is shown in, named after the state: SuccessState gives "success".
    /// </summary>
    public static class AdsContext
    {
        public static string StateToStringId(State state)
        {
            string name = state.GetType().Name;
            if (name.EndsWith("State"))
            {
                name = name.Substring(0, name.Length - "State".Length);
            }
            return name.ToLowerInvariant();
        }

        /// <summary>
        /// "success" gives "Success".
        /// </summary>
        public static string ToTitleCase(this string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            return char.ToUpperInvariant(text[0]) + text.Substring(1);
        }
    }
}
