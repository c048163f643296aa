/*
 * Registers one template module for the Game and MapEditor contexts that pairs
 * IFlippableModelProvider with the ModelFlipper decorator.
 */
using Bindito.Core;
using Timberborn.TemplateSystem;

namespace Timberborn.Flipping {
    [Context("Game")]
    [Context("MapEditor")]
    class FlippingConfigurator : Configurator {
        protected override void Configure() {
            // MultiBind lets this module sit beside other TemplateModule bindings.
            MultiBind<TemplateModule>().ToProvider(ProvideTemplateModule).AsSingleton();
        }

        static TemplateModule ProvideTemplateModule() {
            var builder = new TemplateModule.Builder();
            builder.AddDecorator<IFlippableModelProvider, ModelFlipper>();
            return builder.Build();
        }
    }
}
