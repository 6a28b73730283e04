/*
 * Defers creation of TResult to the injected component context: each Create call asks the context
 * to resolve the type, so what comes back follows that type's registration.
 */
using System.Diagnostics;
using Core.Container;
using Core.Framework.Extension.Annotations;

namespace Core.Framework.Extension.Implementation.Autofac
{
   [DebuggerStepThrough]
   public class Factory<TResult> : IFactory<TResult>
   {
      private readonly IComponentContext _context;

      public Factory([NotNull] IComponentContext context)
      {
         _context = context;
      }

      public TResult Create()
      {
         return _context.Resolve<TResult>();
      }
   }
}
