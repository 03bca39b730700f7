using System;

namespace MainCharacter
{
    public static class StaticParams
    {
        public static event Action onCharChanged;
        static int charID;

        public static void SetCharID(int id)
        {
            charID = id;
            if (onCharChanged != null)
                onCharChanged();
        }

        public static int GetCharID()
        {
            return charID;
        }
    }
}
