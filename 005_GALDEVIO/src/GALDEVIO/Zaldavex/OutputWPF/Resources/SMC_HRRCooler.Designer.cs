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
    internal class SMC_HRRCooler {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal SMC_HRRCooler() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SPA.Arion.OutputWPF.Resources.SMC_HRRCooler", typeof(SMC_HRRCooler).Assembly);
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
    }
}
