
/*
 * Holds two static rope tuning values, Bias and Softness, both 0.04.
 */
namespace Unicorn.Game 
{
    class RopeConsts
    {
        public RopeConsts() 
        {

        }

        public static float Bias = 0.04f;
        public static float Softness = 0.04f;
    }
}
