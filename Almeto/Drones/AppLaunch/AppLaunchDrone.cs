/*
 * Turns a launch request into a started process. The target names two Config entries, a program
 * and an argument template; the template's placeholders are filled from the same message. The
 * reply always carries the request's unique_id, the target and a return code.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using Almeto.Framework.Public;

namespace Almeto.Drones.AppLaunch
{
    /// <summary>
    /// Starts other programs for the screens (SERVICE_APP_CTRL, MSG_APP_CTRL_LAUNCH): the store
    /// maps each target to a program, Config "/AppLaunch/Targets/&lt;target&gt;/Program", and its
    /// arguments, ".../Arguments", where each {key} takes that value of the message.
    /// </summary>
    [AlmetoDrone("SERVICE_APP_CTRL")]
    public class AppLaunchDrone
    {
        public const string TargetsKey = "/AppLaunch/Targets/";

        /// <summary>
        /// Both fields start as DevNull.Instance and are replaced by the Inject overloads.
        /// </summary>
        private IFrameworkLogger logger_ = DevNull.Instance;
        private IPersistentDataStore2 pds_ = DevNull.Instance;

        public void Inject(IFrameworkLogger logger)
        {
            logger_ = logger;
        }

        public void Inject(IPersistentDataStore2 pds)
        {
            pds_ = pds;
        }

        /// <summary> Starts the target's program; replies with return_code. </summary>
        public GenericMessage OnMsgAPP_CTRL_LAUNCH(GenericMessage msg)
        {
            string target = msg.Get("target", string.Empty);
            GenericMessage rsp = new GenericMessage("MSG_APP_CTRL_LAUNCH_RSP");
            rsp.Set("unique_id", msg.Get("unique_id"));
            rsp.Set("target", target);
            string program = pds_.Get(PDSRootKey.Config, TargetsKey + target + "/Program") as string;
            // A target with no program entry, or an empty one, starts nothing and is answered
            // ALMETO_INVALID_PARAM.
            if (string.IsNullOrEmpty(program))
            {
                logger_.Log("No program for launch target {0}", LogLevel.ERROR, target);
                rsp.Set("return_code", "ALMETO_INVALID_PARAM");
                return rsp;
            }
            string template = pds_.Get(PDSRootKey.Config, TargetsKey + target + "/Arguments") as string ?? string.Empty;
            // Each {name} made of letters, digits or underscores becomes that message value, and a
            // key the message lacks becomes empty text: template "-f {FILE} -m {mode}" with
            // FILE="a.txt" and no mode gives "-f a.txt -m ".
            string arguments = Regex.Replace(template, @"\{(\w+)\}", m => msg.Get(m.Groups[1].Value, string.Empty));
            try
            {
                ProcessStartInfo start = new ProcessStartInfo(program, arguments);
                start.UseShellExecute = false;
                // Relative program paths and arguments resolve against the folder of this drone's
                // assembly, not the current directory.
                start.WorkingDirectory = Path.GetDirectoryName(typeof(AppLaunchDrone).Assembly.Location);
                // Dispose releases only the Process object; the started program runs on and is not
                // waited for.
                Process.Start(start).Dispose();
                logger_.Log("Launched {0}: {1} {2}", LogLevel.INFO, target, program, arguments);
                rsp.Set("return_code", "ALMETO_SUCCESS");
            }
            catch (Exception ex)
            {
                // Any failure to start, such as a program not found, is logged and answered
                // ALMETO_FAIL.
                logger_.Log("Launching " + target + " failed", ex);
                rsp.Set("return_code", "ALMETO_FAIL");
            }
            return rsp;
        }
    }
}
