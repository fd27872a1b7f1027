/*
 * One pie for display: its title, the measure it is sized by, its arcs, its origin and an air-time
 * flag. TreepieViewModel sets the title, arcs and measure on a new instance each time it rebuilds
 * its pies.
 */
using System.Collections.Generic;
using System.Windows;
using Infrastructure.Enums;
using Microsoft.Practices.Prism.ViewModel;

namespace SharedVisualizationModule.ViewModel
{
    public class TreepieBaseViewModel : NotificationObject
    {
        private bool _airTimeInvalidTextVisibilityFlag;
        private List<Arc> _arcList;
        private string _itsTitle;
        private TreepieTypeEnum _itsTreepieType;
        private Point _originValue;
        public bool ItsAirTimeInvalidTextVisibilityFlag { get; set; }
        public List<Arc> ItsArcList { get; set; }
        public Point ItsOrigin { get; set; }
        public string ItsTitle { get; set; }
        public TreepieTypeEnum ItsTreepieType { get; set; }
    }
}
