using SSI.Application;
using AlreRa.ZallaDex;
using System.Drawing;

namespace AlreRa 
{
    /// <summary>
    /// 
    /// The interface IACAHBSettings inherits from a number of other
    /// interfaces giving AlreRa numerous capabilities.
    /// 
    /// </summary>
    public interface IACAHBSettings : IApplicationSettings, IOptionalFiles, IGraphData, IMemoryManagement 
    {

        /// <summary>
        /// Each property is read-write, so implementers must support both get and set alongside the
        /// inherited interfaces.
        /// </summary>
        string ProjectFolder 
        { 
            get; 
            set; 
        }

        string[] MostRecentlyUsed 
        { 
            get; 
            set; 
        }

        StartupOption StartupOption 
        { 
            get; 
            set; 
        }
        Font DataEditorFont 
        { 
            get; 
            set; 
        }
     }


}
