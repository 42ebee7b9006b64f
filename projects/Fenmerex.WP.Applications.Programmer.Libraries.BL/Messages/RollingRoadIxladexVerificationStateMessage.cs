/*
 * Turns a verification test state into display text. The state's enum name is used as a
 * translation key, and only the running and paused states of manual or automatic tests keep that
 * text. Every other state yields an empty string.
 */
using System;
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;
using Fenmerex.WP.Resources;

// ReSharper disable once CheckNamespace
namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages
{
    public class RollingRoadIxladexVerificationStateMessage : IRollingRoadIxladexVerificationStateMessage
    {
        public RollingRoadIxladexVerificationStateMessage(RollingRoadIxladexModelCommsHelper.VerificationTestStates verificationState)
        {
            CurrentStateString = GetCurrentStateString(verificationState);
        }

        public string CurrentStateString { get; private set; }

        private string GetCurrentStateString(RollingRoadIxladexModelCommsHelper.VerificationTestStates currentState)
        {
            var resource = Enum.GetName(typeof(RollingRoadIxladexModelCommsHelper.VerificationTestStates), currentState);
            // Translation is done for every state, even when the text is then discarded.
            var translatedResource = Fenmerex.WP.Resources.Utils.Translate(resource, null);
            var resourceMustShow = new List<RollingRoadIxladexModelCommsHelper.VerificationTestStates>
            {
                RollingRoadIxladexModelCommsHelper.VerificationTestStates.ManualTestRunning,
                RollingRoadIxladexModelCommsHelper.VerificationTestStates.ManualTestPaused,
                RollingRoadIxladexModelCommsHelper.VerificationTestStates.AutomaticTestRunning,
                RollingRoadIxladexModelCommsHelper.VerificationTestStates.AutomaticTestPaused
            };

            // The text is computed once in the constructor, so CurrentStateString never changes
            // after creation.
            if (resourceMustShow.Contains(currentState))
                return translatedResource;

            return string.Empty;
        }
    }
}
