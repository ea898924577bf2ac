/*
 * Picks index i with a chance of weights[i] over the sum of the weights. For example, with weights
 * 1 and 3 and a draw of 2.5, index 0 is skipped, 1.5 remains, that is below 3, so index 1 is
 * picked.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SylaVio
{
    public static class RandomFromDistribution
    {
        public static int RandomChoiceFollowingDistribution(List<float> weights)
        {
            float sum = 0f;
            foreach (float weight in weights)
                sum += weight;

            float value = Random.Range(0f, sum);
            for (int i = 0; i < weights.Count; i++)
            {
                if (value < weights[i])
                    return i;
                value -= weights[i];
            }
            // Reached when the draw equals the sum, which float Random.Range allows.
            return weights.Count - 1;
        }
    }
}
