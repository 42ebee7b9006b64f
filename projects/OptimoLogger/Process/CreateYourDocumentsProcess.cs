/*
 * Process step, exported through MEF as an IProcess, that makes sure two folders exist under
 * D:\Your Documents and records PASS_RESULT or FAIL_RESULT in Result. Each folder is checked with
 * Directory.Exists before it is created, and each creation is logged with its creation time.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Security;
using Caliburn.Micro;
using OptimoLogger.Interfaces;

namespace OptimoLogger.Process
{
    [Export(typeof(IProcess))]
    class CreateYourDocumentsProcess : PluginBase, IProcess
    {
        public CreateYourDocumentsProcess()
        {
            OrderNumber = 4;
            Title = @" Create YourDocuments folder";
            Result = string.Empty;
        }

        // Implements method for handling the desired process
        public override bool DoProcess(ILog log)
        {
            try
            {
                // When the EULA folder already exists, the step passes and returns here at once,
                // before the OPTIMO Manuals check.
                if (Directory.Exists(@"D:\Your Documents\EULA"))
                { 
                    log.Info(@"D:\Your Documents\EULA exists already.");
                    Result = PASS_RESULT;
                    return true;
                }

                // CreateDirectory also creates any missing parent folders, such as D:\Your
                // Documents itself.
                DirectoryInfo di = Directory.CreateDirectory(@"D:\Your Documents\EULA");
                log.Info(@"The directory was created successfully at {0}.", Directory.GetCreationTime(@"D:\Your Documents\EULA"));
                Result = PASS_RESULT;

                if (Directory.Exists(@"D:\Your Documents\OPTIMO Manuals"))
                {
                    log.Info(@"D:\Your Documents\OPTIMO Manuals exists already.");
                    Result = PASS_RESULT;
                    return true;
                }
                di = Directory.CreateDirectory(@"D:\Your Documents\OPTIMO Manuals");
                log.Info(@"The directory was created successfully at {0}.", Directory.GetCreationTime(@"D:\Your Documents\OPTIMO Manuals"));
                Result = PASS_RESULT;
            }
            catch (Exception ex)
            {
                // Any I/O or permission exception, for example when drive D is absent, is logged
                // and turns into a false return instead of propagating.
                log.Error(ex);
                Result = FAIL_RESULT;
                return false;
            }
            return true;
        }
    }
}
