// Stand-in for the Comx marshalling layer that talks to the printer. It gives the readings that a
// data file holds for the named printer: the store's value \Drones\ComxMarshal\PrinterDataFile
// names the file (a relative name is taken from the printer driver directory), e.g.
//   <Printers><Printer name="..." cart1="62" cart2="35" photo="false" serial="..." /></Printers>
// A printer the file does not list reads as failed: ink -2, serial "".
using System;
using System.IO;
using System.Xml;
using Almeto.Framework.Public;

namespace Almeto.Drones.ComxMarshalling
{
    public class ComxMarshal : IComxMarshal
    {
        public const string KeyPrinterDataFile = @"\Drones\ComxMarshal\PrinterDataFile";

        private long cart1InkPercentage_ = -2;
        private long cart2InkPercentage_ = -2;
        private bool isPhotoCart_;
        private string serialNumber_ = string.Empty;

        public ComxMarshal(IPersistentDataStore2 pds, IFrameworkLogger logger, string friendlyName, string printerDriverDirectory)
        {
            logger.LogEnter("ComxMarshal", "{0}", friendlyName);
            string dataFile = pds.Get(PDSRootKey.LOCAL_MACHINE, KeyPrinterDataFile) as string;
            if (dataFile != null && File.Exists(Path.Combine(printerDriverDirectory, dataFile)))
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(Path.Combine(printerDriverDirectory, dataFile));
                foreach (XmlElement printer in doc.DocumentElement.SelectNodes("Printer"))
                {
                    if (printer.GetAttribute("name") == friendlyName)
                    {
                        cart1InkPercentage_ = long.Parse(printer.GetAttribute("cart1"));
                        cart2InkPercentage_ = long.Parse(printer.GetAttribute("cart2"));
                        isPhotoCart_ = bool.Parse(printer.GetAttribute("photo"));
                        serialNumber_ = printer.GetAttribute("serial");
                    }
                }
            }
            else
            {
                logger.Log("No printer data file: " + dataFile, LogLevel.Warning);
            }
            logger.LogExit("ComxMarshal", serialNumber_);
        }

        public long Cart1InkPercentage
        {
            get { return cart1InkPercentage_; }
        }

        public long Cart2InkPercentage
        {
            get { return cart2InkPercentage_; }
        }

        public bool IsPhotoCart
        {
            get { return isPhotoCart_; }
        }

        public string SerialNumber
        {
            get { return serialNumber_; }
        }
    }
}
