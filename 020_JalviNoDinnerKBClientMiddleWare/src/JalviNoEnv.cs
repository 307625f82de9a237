/*
 * Holds the base URL that Utils uses for the token client and for Get and Post. The static
 * constructor sets its starting value, and callers can reassign it later.
 */
namespace JalviNo.Dinner.KB.ClientMiddleWare
{
    public class JalviNoEnv
    {
        static JalviNoEnv()
        {
            Wct_Url = "";
        }

        public static string Wct_Url { set; get; }
    }
}
