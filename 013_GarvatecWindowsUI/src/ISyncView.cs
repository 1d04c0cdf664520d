/*
 * Contract for a named view that is handed either a single selected time or a selected start and
 * end time.
 */
using System;

namespace Garvatec.Windows.UI
{
    public interface ISyncView
    {
        void TimeSelected(DateTimeOffset selectedTime);
        void TimeRangeSelected(DateTimeOffset selectedStartTime, DateTimeOffset selectedEndTime);
        String Name { get; }
    }
}
