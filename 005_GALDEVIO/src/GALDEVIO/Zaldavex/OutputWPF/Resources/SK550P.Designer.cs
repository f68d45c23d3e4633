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
    internal class SK550P {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal SK550P() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SPA.Arion.OutputWPF.Resources.SK550P", typeof(SK550P).Assembly);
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
        
        internal static string String_10 {
            get {
                return ResourceManager.GetString("String_10", resourceCulture);
            }
        }
        
        internal static string String_1010 {
            get {
                return ResourceManager.GetString("String_1010", resourceCulture);
            }
        }
        
        internal static string String_102 {
            get {
                return ResourceManager.GetString("String_102", resourceCulture);
            }
        }
        
        internal static string String_1020 {
            get {
                return ResourceManager.GetString("String_1020", resourceCulture);
            }
        }
        
        internal static string String_1021 {
            get {
                return ResourceManager.GetString("String_1021", resourceCulture);
            }
        }
        
        internal static string String_1022 {
            get {
                return ResourceManager.GetString("String_1022", resourceCulture);
            }
        }
        
        internal static string String_103 {
            get {
                return ResourceManager.GetString("String_103", resourceCulture);
            }
        }
        
        internal static string String_1030 {
            get {
                return ResourceManager.GetString("String_1030", resourceCulture);
            }
        }
        
        internal static string String_1031 {
            get {
                return ResourceManager.GetString("String_1031", resourceCulture);
            }
        }
        
        internal static string String_1035 {
            get {
                return ResourceManager.GetString("String_1035", resourceCulture);
            }
        }
        
        internal static string String_1036 {
            get {
                return ResourceManager.GetString("String_1036", resourceCulture);
            }
        }
        
        internal static string String_1037 {
            get {
                return ResourceManager.GetString("String_1037", resourceCulture);
            }
        }
        
        internal static string String_104 {
            get {
                return ResourceManager.GetString("String_104", resourceCulture);
            }
        }
        
        internal static string String_1041 {
            get {
                return ResourceManager.GetString("String_1041", resourceCulture);
            }
        }
        
        internal static string String_105 {
            get {
                return ResourceManager.GetString("String_105", resourceCulture);
            }
        }
        
        internal static string String_106 {
            get {
                return ResourceManager.GetString("String_106", resourceCulture);
            }
        }
        
        internal static string String_108 {
            get {
                return ResourceManager.GetString("String_108", resourceCulture);
            }
        }
        
        internal static string String_1080 {
            get {
                return ResourceManager.GetString("String_1080", resourceCulture);
            }
        }
        
        internal static string String_109 {
            get {
                return ResourceManager.GetString("String_109", resourceCulture);
            }
        }
        
        internal static string String_11 {
            get {
                return ResourceManager.GetString("String_11", resourceCulture);
            }
        }
        
        internal static string String_110 {
            get {
                return ResourceManager.GetString("String_110", resourceCulture);
            }
        }
        
        internal static string String_1121 {
            get {
                return ResourceManager.GetString("String_1121", resourceCulture);
            }
        }
        
        internal static string String_1122 {
            get {
                return ResourceManager.GetString("String_1122", resourceCulture);
            }
        }
        
        internal static string String_120 {
            get {
                return ResourceManager.GetString("String_120", resourceCulture);
            }
        }
        
        internal static string String_121 {
            get {
                return ResourceManager.GetString("String_121", resourceCulture);
            }
        }
        
        internal static string String_122 {
            get {
                return ResourceManager.GetString("String_122", resourceCulture);
            }
        }
        
        internal static string String_123 {
            get {
                return ResourceManager.GetString("String_123", resourceCulture);
            }
        }
        
        internal static string String_124 {
            get {
                return ResourceManager.GetString("String_124", resourceCulture);
            }
        }
        
        internal static string String_125 {
            get {
                return ResourceManager.GetString("String_125", resourceCulture);
            }
        }
        
        internal static string String_1260 {
            get {
                return ResourceManager.GetString("String_1260", resourceCulture);
            }
        }
        
        internal static string String_1261 {
            get {
                return ResourceManager.GetString("String_1261", resourceCulture);
            }
        }
        
        internal static string String_1262 {
            get {
                return ResourceManager.GetString("String_1262", resourceCulture);
            }
        }
        
        internal static string String_1263 {
            get {
                return ResourceManager.GetString("String_1263", resourceCulture);
            }
        }
        
        internal static string String_128 {
            get {
                return ResourceManager.GetString("String_128", resourceCulture);
            }
        }
        
        internal static string String_129 {
            get {
                return ResourceManager.GetString("String_129", resourceCulture);
            }
        }
        
        internal static string String_130 {
            get {
                return ResourceManager.GetString("String_130", resourceCulture);
            }
        }
        
        internal static string String_131 {
            get {
                return ResourceManager.GetString("String_131", resourceCulture);
            }
        }
        
        internal static string String_132 {
            get {
                return ResourceManager.GetString("String_132", resourceCulture);
            }
        }
        
        internal static string String_133 {
            get {
                return ResourceManager.GetString("String_133", resourceCulture);
            }
        }
        
        internal static string String_138 {
            get {
                return ResourceManager.GetString("String_138", resourceCulture);
            }
        }
        
        internal static string String_139 {
            get {
                return ResourceManager.GetString("String_139", resourceCulture);
            }
        }
        
        internal static string String_160 {
            get {
                return ResourceManager.GetString("String_160", resourceCulture);
            }
        }
        
        internal static string String_161 {
            get {
                return ResourceManager.GetString("String_161", resourceCulture);
            }
        }
        
        internal static string String_162 {
            get {
                return ResourceManager.GetString("String_162", resourceCulture);
            }
        }
        
        internal static string String_170 {
            get {
                return ResourceManager.GetString("String_170", resourceCulture);
            }
        }
        
        internal static string String_180 {
            get {
                return ResourceManager.GetString("String_180", resourceCulture);
            }
        }
        
        internal static string String_185 {
            get {
                return ResourceManager.GetString("String_185", resourceCulture);
            }
        }
        
        internal static string String_186 {
            get {
                return ResourceManager.GetString("String_186", resourceCulture);
            }
        }
        
        internal static string String_190 {
            get {
                return ResourceManager.GetString("String_190", resourceCulture);
            }
        }
        
        internal static string String_1900 {
            get {
                return ResourceManager.GetString("String_1900", resourceCulture);
            }
        }
        
        internal static string String_1910 {
            get {
                return ResourceManager.GetString("String_1910", resourceCulture);
            }
        }
        
        internal static string String_191 {
            get {
                return ResourceManager.GetString("String_191", resourceCulture);
            }
        }
        
        internal static string String_192 {
            get {
                return ResourceManager.GetString("String_192", resourceCulture);
            }
        }
        
        internal static string String_20 {
            get {
                return ResourceManager.GetString("String_20", resourceCulture);
            }
        }
        
        internal static string String_2001 {
            get {
                return ResourceManager.GetString("String_2001", resourceCulture);
            }
        }
        
        internal static string String_2002 {
            get {
                return ResourceManager.GetString("String_2002", resourceCulture);
            }
        }
        
        internal static string String_2003 {
            get {
                return ResourceManager.GetString("String_2003", resourceCulture);
            }
        }
        
        internal static string String_2004 {
            get {
                return ResourceManager.GetString("String_2004", resourceCulture);
            }
        }
        
        internal static string String_2005 {
            get {
                return ResourceManager.GetString("String_2005", resourceCulture);
            }
        }
        
        internal static string String_2006 {
            get {
                return ResourceManager.GetString("String_2006", resourceCulture);
            }
        }
        
        internal static string String_2007 {
            get {
                return ResourceManager.GetString("String_2007", resourceCulture);
            }
        }
        
        internal static string String_2008 {
            get {
                return ResourceManager.GetString("String_2008", resourceCulture);
            }
        }
        
        internal static string String_2009 {
            get {
                return ResourceManager.GetString("String_2009", resourceCulture);
            }
        }
        
        internal static string String_2060 {
            get {
                return ResourceManager.GetString("String_2060", resourceCulture);
            }
        }
        
        internal static string String_21 {
            get {
                return ResourceManager.GetString("String_21", resourceCulture);
            }
        }
        
        internal static string String_2110 {
            get {
                return ResourceManager.GetString("String_2110", resourceCulture);
            }
        }
        
        internal static string String_22 {
            get {
                return ResourceManager.GetString("String_22", resourceCulture);
            }
        }
        
        internal static string String_2200 {
            get {
                return ResourceManager.GetString("String_2200", resourceCulture);
            }
        }
        
        internal static string String_260 {
            get {
                return ResourceManager.GetString("String_260", resourceCulture);
            }
        }
        
        internal static string String_2990 {
            get {
                return ResourceManager.GetString("String_2990", resourceCulture);
            }
        }
        
        internal static string String_30 {
            get {
                return ResourceManager.GetString("String_30", resourceCulture);
            }
        }
        
        internal static string String_31 {
            get {
                return ResourceManager.GetString("String_31", resourceCulture);
            }
        }
        
        internal static string String_32 {
            get {
                return ResourceManager.GetString("String_32", resourceCulture);
            }
        }
        
        internal static string String_33 {
            get {
                return ResourceManager.GetString("String_33", resourceCulture);
            }
        }
        
        internal static string String_34 {
            get {
                return ResourceManager.GetString("String_34", resourceCulture);
            }
        }
        
        internal static string String_37 {
            get {
                return ResourceManager.GetString("String_37", resourceCulture);
            }
        }
        
        internal static string String_40 {
            get {
                return ResourceManager.GetString("String_40", resourceCulture);
            }
        }
        
        internal static string String_41 {
            get {
                return ResourceManager.GetString("String_41", resourceCulture);
            }
        }
        
        internal static string String_50 {
            get {
                return ResourceManager.GetString("String_50", resourceCulture);
            }
        }
        
        internal static string String_51 {
            get {
                return ResourceManager.GetString("String_51", resourceCulture);
            }
        }
        
        internal static string String_60 {
            get {
                return ResourceManager.GetString("String_60", resourceCulture);
            }
        }
        
        internal static string String_61 {
            get {
                return ResourceManager.GetString("String_61", resourceCulture);
            }
        }
        
        internal static string String_70 {
            get {
                return ResourceManager.GetString("String_70", resourceCulture);
            }
        }
        
        internal static string String_71 {
            get {
                return ResourceManager.GetString("String_71", resourceCulture);
            }
        }
        
        internal static string String_80 {
            get {
                return ResourceManager.GetString("String_80", resourceCulture);
            }
        }
        
        internal static string String_81 {
            get {
                return ResourceManager.GetString("String_81", resourceCulture);
            }
        }
        
        internal static string String_84 {
            get {
                return ResourceManager.GetString("String_84", resourceCulture);
            }
        }
        
        internal static string String_87 {
            get {
                return ResourceManager.GetString("String_87", resourceCulture);
            }
        }
        
        internal static string String_90 {
            get {
                return ResourceManager.GetString("String_90", resourceCulture);
            }
        }
        
        internal static string String_900 {
            get {
                return ResourceManager.GetString("String_900", resourceCulture);
            }
        }
        
        internal static string String_910 {
            get {
                return ResourceManager.GetString("String_910", resourceCulture);
            }
        }
        
        internal static string String_911 {
            get {
                return ResourceManager.GetString("String_911", resourceCulture);
            }
        }
        
        internal static string String_912 {
            get {
                return ResourceManager.GetString("String_912", resourceCulture);
            }
        }
        
        internal static string String_913 {
            get {
                return ResourceManager.GetString("String_913", resourceCulture);
            }
        }
        
        internal static string String_990 {
            get {
                return ResourceManager.GetString("String_990", resourceCulture);
            }
        }
        
        internal static string String_998 {
            get {
                return ResourceManager.GetString("String_998", resourceCulture);
            }
        }
        
        internal static string String_999 {
            get {
                return ResourceManager.GetString("String_999", resourceCulture);
            }
        }
    }
}
