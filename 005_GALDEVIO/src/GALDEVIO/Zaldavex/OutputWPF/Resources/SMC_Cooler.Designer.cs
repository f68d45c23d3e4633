#pragma warning disable 1591

namespace GALDEVIO.Zaldavex.OutputWPF.Resources {
    
    
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените ваш .ResX-файл, а затем снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class SMC_Cooler {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal SMC_Cooler() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SPA.Arion.OutputWPF.Resources.SMC_Cooler", typeof(SMC_Cooler).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string String_00 {
            get {
                return ResourceManager.GetString("String_00", resourceCulture);
            }
        }
        
        internal static string String_01 {
            get {
                return ResourceManager.GetString("String_01", resourceCulture);
            }
        }
        
        internal static string String_02 {
            get {
                return ResourceManager.GetString("String_02", resourceCulture);
            }
        }
        
        internal static string String_03 {
            get {
                return ResourceManager.GetString("String_03", resourceCulture);
            }
        }
        
        internal static string String_04 {
            get {
                return ResourceManager.GetString("String_04", resourceCulture);
            }
        }
        
        internal static string String_05 {
            get {
                return ResourceManager.GetString("String_05", resourceCulture);
            }
        }
        
        internal static string String_06 {
            get {
                return ResourceManager.GetString("String_06", resourceCulture);
            }
        }
        
        internal static string String_07 {
            get {
                return ResourceManager.GetString("String_07", resourceCulture);
            }
        }
        
        internal static string String_08 {
            get {
                return ResourceManager.GetString("String_08", resourceCulture);
            }
        }
        
        internal static string String_09 {
            get {
                return ResourceManager.GetString("String_09", resourceCulture);
            }
        }
        
        internal static string String_0A {
            get {
                return ResourceManager.GetString("String_0A", resourceCulture);
            }
        }
        
        internal static string String_0B {
            get {
                return ResourceManager.GetString("String_0B", resourceCulture);
            }
        }
        
        internal static string String_0C {
            get {
                return ResourceManager.GetString("String_0C", resourceCulture);
            }
        }
        
        internal static string String_0D {
            get {
                return ResourceManager.GetString("String_0D", resourceCulture);
            }
        }
        
        internal static string String_0E {
            get {
                return ResourceManager.GetString("String_0E", resourceCulture);
            }
        }
        
        internal static string String_0F {
            get {
                return ResourceManager.GetString("String_0F", resourceCulture);
            }
        }
        
        internal static string String_10 {
            get {
                return ResourceManager.GetString("String_10", resourceCulture);
            }
        }
        
        internal static string String_11 {
            get {
                return ResourceManager.GetString("String_11", resourceCulture);
            }
        }
        
        internal static string String_12 {
            get {
                return ResourceManager.GetString("String_12", resourceCulture);
            }
        }
        
        internal static string String_13 {
            get {
                return ResourceManager.GetString("String_13", resourceCulture);
            }
        }
        
        internal static string String_14 {
            get {
                return ResourceManager.GetString("String_14", resourceCulture);
            }
        }
        
        internal static string String_15 {
            get {
                return ResourceManager.GetString("String_15", resourceCulture);
            }
        }
        
        internal static string String_16 {
            get {
                return ResourceManager.GetString("String_16", resourceCulture);
            }
        }
        
        internal static string String_17 {
            get {
                return ResourceManager.GetString("String_17", resourceCulture);
            }
        }
        
        internal static string String_18 {
            get {
                return ResourceManager.GetString("String_18", resourceCulture);
            }
        }
        
        internal static string String_19 {
            get {
                return ResourceManager.GetString("String_19", resourceCulture);
            }
        }
        
        internal static string String_1A {
            get {
                return ResourceManager.GetString("String_1A", resourceCulture);
            }
        }
        
        internal static string String_1B {
            get {
                return ResourceManager.GetString("String_1B", resourceCulture);
            }
        }
        
        internal static string String_1C {
            get {
                return ResourceManager.GetString("String_1C", resourceCulture);
            }
        }
        
        internal static string String_1D {
            get {
                return ResourceManager.GetString("String_1D", resourceCulture);
            }
        }
        
        internal static string String_1E {
            get {
                return ResourceManager.GetString("String_1E", resourceCulture);
            }
        }
        
        internal static string String_1F {
            get {
                return ResourceManager.GetString("String_1F", resourceCulture);
            }
        }
        
        internal static string String_20 {
            get {
                return ResourceManager.GetString("String_20", resourceCulture);
            }
        }
        
        internal static string String_21 {
            get {
                return ResourceManager.GetString("String_21", resourceCulture);
            }
        }
        
        internal static string String_22 {
            get {
                return ResourceManager.GetString("String_22", resourceCulture);
            }
        }
        
        internal static string String_23 {
            get {
                return ResourceManager.GetString("String_23", resourceCulture);
            }
        }
        
        internal static string String_24 {
            get {
                return ResourceManager.GetString("String_24", resourceCulture);
            }
        }
        
        internal static string String_25 {
            get {
                return ResourceManager.GetString("String_25", resourceCulture);
            }
        }
        
        internal static string String_26 {
            get {
                return ResourceManager.GetString("String_26", resourceCulture);
            }
        }
        
        internal static string String_27 {
            get {
                return ResourceManager.GetString("String_27", resourceCulture);
            }
        }
        
        internal static string String_28 {
            get {
                return ResourceManager.GetString("String_28", resourceCulture);
            }
        }
        
        internal static string String_29 {
            get {
                return ResourceManager.GetString("String_29", resourceCulture);
            }
        }
        
        internal static string String_2A {
            get {
                return ResourceManager.GetString("String_2A", resourceCulture);
            }
        }
        
        internal static string String_2B {
            get {
                return ResourceManager.GetString("String_2B", resourceCulture);
            }
        }
        
        internal static string String_2C {
            get {
                return ResourceManager.GetString("String_2C", resourceCulture);
            }
        }
        
        internal static string String_2D {
            get {
                return ResourceManager.GetString("String_2D", resourceCulture);
            }
        }
        
        internal static string String_2E {
            get {
                return ResourceManager.GetString("String_2E", resourceCulture);
            }
        }
        
        internal static string String_2F {
            get {
                return ResourceManager.GetString("String_2F", resourceCulture);
            }
        }
        
        internal static string String_30 {
            get {
                return ResourceManager.GetString("String_30", resourceCulture);
            }
        }
    }
}
