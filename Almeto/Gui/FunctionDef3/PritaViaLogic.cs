using Almeto.Gui.Core;

namespace Almeto.Gui.FunctionDef3
{
    /// <summary>
    /// Class handles the PritaVia Logic for initialization. 
    /// </summary>
    public class PritaViaLogic
    {
        #region methods
        /// <summary>
        /// Performs the actual device enum request.
        /// </summary>
        /// <returns>bool value, true if all goes thru fine.</returns>
        /// <preconditions>Device enum service is available</preconditions>
        /// <postconditions>Device is initialized or Dialog about not found device will be shown</postconditions>
        public bool PerformDeviceInitialization()
        {
            /// <list type="bullet">
		    /// <item>
		    /// <description>IF(GuiLogger.IsLoggingOn)</description>
		    /// </item>
		    /// </list>
            if (GuiLogger.IsLoggingOn)
			{
                /// <list type="bullet">
                /// <item>
                /// <description>Call: GuiLogger.Log("PritaViaLogic.PerformDeviceInitialization", GuiLogger.Level.DEBUG)</description>
                /// </item>
                /// </list>
                GuiLogger.Log("PritaViaLogic.PerformDeviceInitialization", GuiLogger.Level.DEBUG);
            }

            /// <list type="bullet">
		    /// <item>
		    /// <description>Declare: bool retVal</description>
		    /// </item>
		    /// <item>
		    /// <description>Declare: object result</description>
		    /// </item>
		    /// <item>
		    /// <description>Set: retVal = false</description>
		    /// </item>
		    /// <item>
		    /// <description>Set: ICommandFactory commandFactory = CoreFactory.GetService(typeof(ICommandFactory)) as ICommandFactory</description>
		    /// </item>
		    /// <item>
		    /// <description>Set: IGuiCommand postMessageCommand = commandFactory.CreateCommand("PostMessage")</description>
		    /// </item>
		    /// <item>
		    /// <description>If (null != postMessageCommand)</description>
		    /// </item>
		    /// </list>

            bool retVal = false;
            // The command factory is resolved from the core service locator each time this method
            // runs.
            Almeto.Gui.Core.ICommandFactory commandFactory = Almeto.Gui.Core.CoreFactory.GetService(typeof(Almeto.Gui.Core.ICommandFactory)) as Almeto.Gui.Core.ICommandFactory;
            // CreateCommand is called on the factory straight away; a null command skips the
            // request and leaves retVal false.
            Almeto.Gui.Core.IGuiCommand postMessageCommand = commandFactory.CreateCommand("PostMessage");
            object result = default(object);

            if (null != postMessageCommand)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Call: postMessageCommand.Set("MessageID", "MSG_DEVICE_ENUM_REQ")</description>
			    /// </item>
			    /// <item>
			    /// <description>Call: postMessageCommand.Set("ServiceID", "SERVICE_DEVICE_ENUM")</description>
			    /// </item>
			    /// <item>
			    /// <description>Call: postMessageCommand.Set("ENUM_SCANNERS", true)</description>
			    /// </item>
			    /// <item>
			    /// <description>Call: postMessageCommand.Set("ENUM_PRINTERS", true)</description>
			    /// </item>
			    /// <item>
			    /// <description>Call: postMessageCommand.Set("ENUM_FAXES", true)</description>
			    /// </item>
			    /// <item>
			    /// <description>Set: retVal = postMessageCommand.Execute(ref result)</description>
			    /// </item>
			    /// </list>
                postMessageCommand.Set("MessageID", "MSG_DEVICE_ENUM_REQ");
                postMessageCommand.Set("ServiceID", "SERVICE_DEVICE_ENUM");
                // Scanners, printers and faxes are all requested in one enumeration message, so a
                // single request covers every device type.
                postMessageCommand.Set("ENUM_SCANNERS", true);
                postMessageCommand.Set("ENUM_PRINTERS", true);
                postMessageCommand.Set("ENUM_FAXES", true);
                // The return value reflects only whether the command executed; it is false when
                // the PostMessage command could not be created.
                retVal = postMessageCommand.Execute(ref result);
            }

            /// <list type="bullet">
		    /// <item>
		    /// <description>IF (GuiLogger.IsLoggingOn)  </description>
		    /// </item>
		    /// </list>
            if (GuiLogger.IsLoggingOn)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Call:  GuiLogger.Log(retVal, GuiLogger.Level.VERBOSE)</description>
			    /// </item>
			    /// <item>
			    /// <description>Call:  GuiLogger.Log("PritaViaLogic.PerformDeviceInitialization", GuiLogger.Level.EXIT) </description>
			    /// </item>
			    /// </list>
                GuiLogger.Log(retVal, GuiLogger.Level.VERBOSE);
                // retVal is logged at VERBOSE level before the method exits.
                GuiLogger.Log("PritaViaLogic.PerformDeviceInitialization", GuiLogger.Level.EXIT);
            }

            /// <list type="bullet">
		    /// <item>
		    /// <description>Return: retVal</description>
		    /// </item>
		    /// </list>
            return retVal;
        }
        #endregion
    }
}
