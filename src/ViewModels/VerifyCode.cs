/*
 * Pairs a code string with an integer ID.
 */
namespace WelteLin.ViewModels
{
    public class VerifyCode
    {
        public string code { get; set; }
        public int ID { get; set; }

    }
}
