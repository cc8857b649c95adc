/*
 * Contract for a goal with a progress value and a completion flag, whose changes are announced
 * through PropertyChanged.
 */
using System.ComponentModel;

namespace Assets.IOToolkit.Slam.Milestones
{
    public interface IMilestone : INotifyPropertyChanged
    {
        string Id { get; }
        float Goal { get; }
        float Progress { get; }
        bool IsCompleted { get; }
        bool HasProgress { get; }

        void Cleanup();
    }
}
