/*
 * Answers three kinds of request, chosen by message ID: ink levels, service tag, and the
 * supplies-ordering flag. The ink and service-tag requests ask the injected factory for a marshal
 * object for the named printer and copy its values into a typed reply. The ink request also reads
 * printer settings from the Windows registry to pick the bitmap each gauge shows. The supplies
 * flag comes from the persistent data store. The store and the factory are fixed at construction
 * and are used on every call.
 */
namespace Almeto.Drones.ComxInterface
{
    using Almeto.Framework.Public;
    using Almeto.Drones.ComxMarshalling;
    using Almeto.Drones.ComxInterface.Messages;
    using System;
    using Microsoft.Win32;

    public class ComxInterfaceComponent : IComxComponent
    {
        /// <summary>
        /// Values of the CompleteToPrint setting. 0 means none is set and 1 marks the black gauge;
        /// any other positive value is handled like 2 and marks the color gauge.
        /// </summary>
        private const int COMPLETE_A_PRINT_NOSET = 0;
        private const int COMPLETE_A_PRINT_BLACK = 1;
        private const int COMPLETE_A_PRINT_COLOR = 2;

        /// <summary>
        /// Store key (LOCAL_MACHINE) of the Boolean that says whether supplies can be ordered.
        /// </summary>
        public const string KEY_DIMS_ENABLE = @"\Drones\ComxInterface\DIMSEnable";

        /// <summary>
        /// Takes its logger from the shared ComxInterfaceLogger. The store and the factory are kept
        /// as given, without any null check.
        /// </summary>
        public ComxInterfaceComponent(IPersistentDataStore2 pds, IInstanceFactory instFactory)
        {
            this.logger_ = ComxInterfaceLogger.CreateLogger(this);
            logger_.LogEnter("Constructor");

            this.pds_ = pds;
            this.instFactory_ = instFactory;

            logger_.LogExit("Constructor");
        }

        public GenericMessage ProcessMessage(GenericMessage msg)
        {
            logger_.LogEnter("ProcessMessage");
            
            // Ink request. The registry only tunes the gauge bitmaps, while the levels themselves
            // come from the marshal object.
            if(msg.Id == ComxInkPercentageReqMsg.Key.Id)
            {
                ComxInkPercentageReqMsg request = new ComxInkPercentageReqMsg(msg);
                string regKey = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Print\Printers\" + request.DeviceName + @"\PrinterDriverData";
                RegistryKey printerDriverDataKey = Registry.LocalMachine.OpenSubKey(regKey);
                // The flags start at 0, so a missing registry key or value leaves both gauges
                // Regular.
                int completeToPrintFlag = 0;
                int cart1ReserveTankFlag = 0;
                int cart2ReserveTankFlag = 0;

                if (printerDriverDataKey != null)
                {
                    // The name defaults to empty when the value is absent, and the settings path
                    // below then has an empty segment.
                    string originalFriendlyName = (string)printerDriverDataKey.GetValue("OriginalFriendlyName", string.Empty);

                    // The model is the first space-separated word of the device name. For example,
                    // "Model5 Series (Copy 1)" gives "Model5", so the path becomes
                    // SOFTWARE\Model5Inkjet\IjPrtSettings\<original name>\GUI\PSW.
                    string[] splitDeviceNameWoCopyTags = request.DeviceName.Split(' ');
                    string printerModel = splitDeviceNameWoCopyTags[0];

                    string regInkSettingsKey = @"SOFTWARE\" + printerModel + @"Inkjet\IjPrtSettings\" + originalFriendlyName + @"\GUI\PSW";
                    RegistryKey inkLevelSettingKey = Registry.LocalMachine.OpenSubKey(regInkSettingsKey, false);
                    if (inkLevelSettingKey != null)
                    {
                        // The int casts expect DWORD values. A value of another type throws, and
                        // the drone turns that into an empty reply.
                        completeToPrintFlag = (int)inkLevelSettingKey.GetValue("CompleteToPrint", COMPLETE_A_PRINT_NOSET);
                        cart1ReserveTankFlag = (int)inkLevelSettingKey.GetValue("Cart1ReserveTankFlag", 0);
                        cart2ReserveTankFlag = (int)inkLevelSettingKey.GetValue("Cart2ReserveTankFlag", 0);
                    }

                }

                // A new marshal object is built for each request, using the component's logger and
                // the app domain's base folder as the driver directory.
                IComxMarshal comxMarshaObject =
                   instFactory_.GetMarshallingObject(
                      pds_,
                      logger_,
                      request.DeviceName,
                      GetDriverDirectory());
                
                ComxInkPercentageRspMsg response = new ComxInkPercentageRspMsg();
                response.UniqueId = request.UniqueId;

                // Precedence is CompleteToPrint, then the cart 1 reserve (color gauge), then the
                // cart 2 reserve (photo black gauge). Each branch sets both gauges. For example,
                // flags 0, 1, 1 give color Reserve and photo black Regular, and the cart 2 flag is
                // ignored.
                if(completeToPrintFlag > 0)
                {
                    if (completeToPrintFlag == COMPLETE_A_PRINT_BLACK)
                    { 
                        response.InkGaugeBitmapTypePhotoBlack = ComxInkPercentageRspMsg.BitmapType.CompleteAPrint;
                        response.InkGaugeBitmapTypeColor = ComxInkPercentageRspMsg.BitmapType.Regular;
                    }
                    else
                    {
                        response.InkGaugeBitmapTypeColor = ComxInkPercentageRspMsg.BitmapType.CompleteAPrint;
                        response.InkGaugeBitmapTypePhotoBlack = ComxInkPercentageRspMsg.BitmapType.Regular;
                    }
                }
                else if(cart1ReserveTankFlag == 1)
                {
                    response.InkGaugeBitmapTypeColor = ComxInkPercentageRspMsg.BitmapType.Reserve;
                    response.InkGaugeBitmapTypePhotoBlack = ComxInkPercentageRspMsg.BitmapType.Regular;
                }
                else if(cart2ReserveTankFlag == 1)
                {
                    response.InkGaugeBitmapTypePhotoBlack = ComxInkPercentageRspMsg.BitmapType.Reserve;
                    response.InkGaugeBitmapTypeColor = ComxInkPercentageRspMsg.BitmapType.Regular;
                }
                else
                {
                    response.InkGaugeBitmapTypePhotoBlack = ComxInkPercentageRspMsg.BitmapType.Regular;
                    response.InkGaugeBitmapTypeColor = ComxInkPercentageRspMsg.BitmapType.Regular;
                }

                // A cart 1 value of -2 means failure. The level fields are then never set and read
                // back as 0 and false, but the gauge types chosen above are still sent.
                if( -2L == comxMarshaObject.Cart1InkPercentage )
                {
                    response.ReturnCode = ReturnCode.ALMETO_FAIL.ToString();
                }
                else
                {
                    response.ReturnCode = ReturnCode.ALMETO_SUCCESS.ToString();
                    // Cart 1 feeds the color level and cart 2 feeds the photo black level.
                    response.InkLevelColor = comxMarshaObject.Cart1InkPercentage;
                    response.InkLevelPhotoBlack = comxMarshaObject.Cart2InkPercentage;
                    response.IsPhotoCartridge = comxMarshaObject.IsPhotoCart;
                }

                logger_.LogExit("ProcessMessage");
                return response;
            }
            else if(msg.Id == ComxServiceTagReqMsg.Key.Id)
            {
                // Service-tag request. It builds its marshal object the same way the ink request
                // does.
                ComxServiceTagReqMsg request = new ComxServiceTagReqMsg(msg);
                IComxMarshal comxMarshaObject =
                    instFactory_.GetMarshallingObject(
                            pds_,
                            logger_,
                            request.DeviceName,
                            GetDriverDirectory());

                ComxServiceTagRspMsg response = new ComxServiceTagRspMsg();
                response.UniqueId = request.UniqueId;

                // Only an exactly empty serial number counts as failure. ServiceTag is then left
                // unset and reads back as empty.
                if (string.Empty != comxMarshaObject.SerialNumber)
                {
                    response.ServiceTag = comxMarshaObject.SerialNumber;
                    response.ReturnCode = ReturnCode.ALMETO_SUCCESS.ToString();
                }
                else
                {
                    response.ReturnCode = ReturnCode.ALMETO_FAIL.ToString();
                }

                logger_.LogExit("ProcessMessage");
                return response;
            }
            else if(msg.Id == ComxServiceGetDIMSStatusReqMsg.Key.Id)
            {
                ComxServiceGetDIMSStatusReqMsg request = new ComxServiceGetDIMSStatusReqMsg(msg);
                ComxServiceGetDIMSStatusRspMsg response = new ComxServiceGetDIMSStatusRspMsg();
                response.UniqueId = request.UniqueId;

                // The flag is a setting of the product, not of one printer: the request names none.
                // A missing flag counts as failure, and IsDIMSEnable is then left unset.
                object isDIMSEnable = pds_.Get(PDSRootKey.LOCAL_MACHINE, KEY_DIMS_ENABLE);
                // A stored value of any other type, such as a string, also counts as failure.
                if (isDIMSEnable is bool)
                {
                    response.IsDIMSEnable = (bool)isDIMSEnable;
                    response.ReturnCode = ReturnCode.ALMETO_SUCCESS.ToString();
                }
                else
                {
                    response.ReturnCode = ReturnCode.ALMETO_FAIL.ToString();
                }

                logger_.LogExit("ProcessMessage");
                return response;
            }
            // An unrecognised ID does not throw; the caller gets a GenericMessage with an empty
            // ID.
            logger_.LogExit("ProcessMessage");

            return new GenericMessage("");
        }

        /// <summary>
        /// Returns the base directory of the current app domain and logs it on exit.
        /// </summary>
        string GetDriverDirectory() 
        {
            logger_.LogEnter("GetDriverDirectory");
            string driverDir = AppDomain.CurrentDomain.BaseDirectory;
            logger_.LogExit("GetDriverDirectory", driverDir);
            return driverDir;
        }

        /// <summary>
        /// These fields are set only in the constructor.
        /// </summary>
        IFrameworkLogger logger_;
        IPersistentDataStore2 pds_;
        IInstanceFactory instFactory_;


    }
}
