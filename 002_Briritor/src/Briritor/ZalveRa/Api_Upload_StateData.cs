namespace ZalveRa {
    using System;
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.Xml;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class Api_Upload_StateData
    {
        private Api_Upload_StateDataFilesUploaded_File[] filesField;
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("uploaded_file", typeof(Api_Upload_StateDataFilesUploaded_File), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public Api_Upload_StateDataFilesUploaded_File[] files
        {
            get
            {
                return this.filesField;
            }
            set
            {
                this.filesField = value;
            }
        }
    }
}
