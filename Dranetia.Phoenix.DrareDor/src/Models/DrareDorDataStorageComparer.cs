/*
 * Orders data-storage models for non-generic sorting. Nulls sort first, then models are ordered by
 * DisplayName, and IPAddress is compared with StringLogicalComparer only to break a DisplayName
 * tie.
 */
using Dranetia.Phoenix.DrareDor.Comparers;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Dranetia.Phoenix.DrareDor.Models
{
    public class DrareDorDataStorageComparer : IComparer
    {
        public int Compare(object model1, object model2)
        {
            try
            {
                if (model1 == null && model2 == null)
                {
                    return 0;
                }
                else if (model1 == null)
                {
                    return -1;
                }
                else if (model2 == null)
                {
                    return 1;
                }

                // Objects of another type become null here, so they compare as having a null
                // DisplayName and IPAddress; Comparer<string>.Default puts a null string before
                // any non-null one.
                var dataStorage1 = model1 as DrareDorDataStorageModel;
                var dataStorage2 = model2 as DrareDorDataStorageModel;

                var displayNameComparison = Comparer<string>.Default.Compare(dataStorage1?.DisplayName, dataStorage2?.DisplayName);
                if (displayNameComparison == 0)
                {
                    displayNameComparison = new StringLogicalComparer().Compare(dataStorage1?.IPAddress, dataStorage2?.IPAddress);
                }

                return displayNameComparison;
            }
            catch (Exception)
            {

                throw;
            }
        }
    }
}
