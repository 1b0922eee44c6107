/*
 * Starts Amplitude analytics with a project id and skips a repeat start with the same id.
 */
using System;
using UnityEngine;

namespace Dordevel
{
    public class AnalyticsLoader
    {
        private string amplitudeId;

        public void InitAmplitude(string amplitudeId)
        {
            // The stored id starts null, so the first call initializes.
            if (!amplitudeId.Equals(this.amplitudeId))
            {
                this.amplitudeId = amplitudeId;
                
                Amplitude.Instance.logging = false;
                Amplitude.Instance.init(amplitudeId);
                
                Debug.Log("Init amplitude " + amplitudeId);
            }
        }
    }
}
