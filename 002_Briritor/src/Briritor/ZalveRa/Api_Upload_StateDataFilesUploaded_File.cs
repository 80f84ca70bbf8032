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
    public partial class Api_Upload_StateDataFilesUploaded_File
    {
        private int file_idField;
        private string nameField;
        private long uploaded_bytesField;
        private string total_bytesField;
        private string md5Field;
        private string calculated_md5Field;
        private int is_finishedField;
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int file_id
        {
            get
            {
                return this.file_idField;
            }
            set
            {
                this.file_idField = value;
            }
        }
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long uploaded_bytes
        {
            get
            {
                return this.uploaded_bytesField;
            }
            set
            {
                this.uploaded_bytesField = value;
            }
        }
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string total_bytes
        {
            get
            {
                return this.total_bytesField;
            }
            set
            {
                this.total_bytesField = value;
            }
        }
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string md5
        {
            get
            {
                return this.md5Field;
            }
            set
            {
                this.md5Field = value;
            }
        }
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string calculated_md5
        {
            get
            {
                return this.calculated_md5Field;
            }
            set
            {
                this.calculated_md5Field = value;
            }
        }
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int is_finished
        {
            get
            {
                return this.is_finishedField;
            }
            set
            {
                this.is_finishedField = value;
            }
        }
    }
}
