/*
 * Shares one framework logger across the drone's classes. The first CreateLogger call creates it,
 * and every call returns a clone for its caller. InjectLogger swaps the shared logger only for
 * clones made afterwards.
 */
using Almeto.Framework.Public;

namespace     Almeto.Drones.ComxInterface
{

    public class       ComxInterfaceLogger
    {

        public static IFrameworkLogger CreateLogger(object logee)

         {

             if (null == logger_)
            {

                // The logger is named after the first caller's ToString.
                logger_ = FrameworkLogger.Create ( "Almeto.Drones.Status" , logee.ToString() );

            }

            return logger_.Clone(logee);

        }

        public static void InjectLogger(IFrameworkLogger logger)
        {
            if (null != logger)
            {
                logger_ = logger;
            }
        }

        // Data members

        static  IFrameworkLogger   logger_;

    }

}
