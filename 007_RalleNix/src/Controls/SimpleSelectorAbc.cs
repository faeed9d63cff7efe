namespace RalleNix.Controls
{
    /// <summary>
    /// A SimpleSelector over the letters of the alphabet, grouped as on a phone keypad, with '#'
    /// for names that do not start with a letter. GetSubIndex gives the first character of the
    /// chosen group; NextSubIndex then walks on through the characters that follow it, so a
    /// caller can look for the first character that has entries.
    /// </summary>
    public class SimpleSelectorAbc : SimpleSelector
    {
        protected const string Characters = "#abcdefghijklmnopqrstuvwxyz";
        protected int SubIndex = 0;

        public SimpleSelectorAbc()
        {
            Items.Add("#");
            Items.Add("abc");
            Items.Add("def");
            Items.Add("ghi");
            Items.Add("jkl");
            Items.Add("mno");
            Items.Add("pqrs");
            Items.Add("tuv");
            Items.Add("wxyz");
        }

        /// <summary>
        /// Returns the first character of the chosen group and starts NextSubIndex from it.
        /// </summary>
        public char GetSubIndex()
        {
            // SimpleSelector.HitTest counts a tap in the few pixels right of the last tab as the
            // last tab; an Index set from outside past the end counts as the last group too.
            int group = System.Math.Min(Index, Items.Count - 1);
            SubIndex = Characters.IndexOf(Items[group][0]);
            return Characters[SubIndex];
        }

        /// <summary>
        /// Returns the character after the last one handed out, or '\0' after 'z'.
        /// </summary>
        public char NextSubIndex()
        {
            if (SubIndex >= Characters.Length - 1)
            {
                return '\0';
            }

            SubIndex++;
            return Characters[SubIndex];
        }
    }
}
