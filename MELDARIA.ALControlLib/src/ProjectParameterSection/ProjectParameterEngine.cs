/*
 * Binds one project parameter set to an I/O processor and forwards Import, Export and SetDefault
 * to them. Each call passes the stored Parameter to whichever IoProcessor is assigned at the time
 * of the call.
 */
using MELDARIA.ALControlLib.Common;

namespace MELDARIA.ALControlLib.ProjectParameterSection
{
   public sealed class ProjectParameterEngine : IProjectParameter
   {
      public ProjectParameter Parameter
      {
         get;
         private set;
      }

      public ProjectParameterIOProcessor IoProcessor
      {
         get;
         set;
      }

      public ProjectParameterEngine( ProjectParameterIOProcessor ioProcessor, ProjectParameter projectParameter )
      {
         // Parameter can only be set here, while IoProcessor has a public setter and may be
         // swapped later; a null IoProcessor makes the I/O methods throw.
         IoProcessor = ioProcessor;
         Parameter = projectParameter;
      }

      public bool Import(string path, string filename)
      {
         return IoProcessor.Import( path, filename, Parameter );
      }

      public bool Import(string filepath)
      {
         return IoProcessor.Import( filepath, Parameter );
      }

      public bool Export(string path, string filename)
      {
         return IoProcessor.Export( path, filename, Parameter );
      }

      public bool Export(string filepath)
      {
         return IoProcessor.Export( filepath, Parameter );
      }

      public void SetDefault()
      {
         Parameter.SetDefault();
      }
   }
}
