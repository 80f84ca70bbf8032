#pragma warning disable 1591

namespace ZalveRa {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute("ZalveRa_Response")]
    public partial class Account {
        
        private string statusField;
        
        private string messageField;
        
        private string errorsField;
        
        private AccountData[] dataField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string message {
            get {
                return this.messageField;
            }
            set {
                this.messageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string errors {
            get {
                return this.errorsField;
            }
            set {
                this.errorsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("data", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public AccountData[] data {
            get {
                return this.dataField;
            }
            set {
                this.dataField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class AccountData {
        
        private int account_idField;
        
        private string plan_idField;
        
        private string domainField;
        
        private string addressField;
        
        private string zipcodeField;
        
        private string countryField;
        
        private string card_typeField;
        
        private string card_endingField;
        
        private string skin_titleField;
        
        private string skin_logoField;
        
        private string skin_header_colourField;
        
        private string skin_header_textField;
        
        private string skin_tabs_colourField;
        
        private string skin_tabs_textField;
        
        private string date_modifiedField;
        
        private string mails_limitField;
        
        private string today_mailsField;
        
        private string max_today_mailsField;
        
        private string is_groupField;
        
        private string is_privilegedField;
        
        private string sends_usedField;
        
        private string sends_maxField;
        
        private string sends_remainingField;
        
        private string sends_used_percentField;
        
        private string storage_usedField;
        
        private string storage_maxField;
        
        private string storage_remainingField;
        
        private string storage_used_percentField;
        
        private string skin_stylesheetField;
        
        private string downloads_per_dayField;
        
        private string days_left_to_closeField;
        
        private string hours_left_to_closeField;
        
        private string minutes_left_to_closeField;
        
        private string will_close_inField;
        
        private string card_holder_nameField;
        
        private string email_logoField;
        
        private string remove_briritor_referencesField;
        
        private string mails_per_dayField;
        
        private string extra_sends_numField;
        
        private string extra_sends_expire_atField;
        
        private string is_businessField;
        
        private string vat_numberField;
        
        private string send_invoicesField;
        
        private string delete_externals_after_daysField;
        
        private string is_delete_externals_after_daysField;
        
        private string current_promotion_idField;
        
        private string deletedField;
        
        private string date_deactivatedField;
        
        private string date_cc_expiresField;
        
        private string next_requested_atField;
        
        private string next_cancel_requested_atField;
        
        private string cost_plan_by_yearly_billingField;
        
        private string payment_typeField;
        
        private string download_footer_messageField;
        
        private bool use_for_developmentField;
        
        private string date_last_loginField;
        
        private string promotion_idField;
        
        private string is_download_limitableField;
        
        private string phoneField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int account_id {
            get {
                return this.account_idField;
            }
            set {
                this.account_idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string plan_id {
            get {
                return this.plan_idField;
            }
            set {
                this.plan_idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string domain {
            get {
                return this.domainField;
            }
            set {
                this.domainField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string address {
            get {
                return this.addressField;
            }
            set {
                this.addressField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string zipcode {
            get {
                return this.zipcodeField;
            }
            set {
                this.zipcodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string country {
            get {
                return this.countryField;
            }
            set {
                this.countryField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string card_type {
            get {
                return this.card_typeField;
            }
            set {
                this.card_typeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string card_ending {
            get {
                return this.card_endingField;
            }
            set {
                this.card_endingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string skin_title {
            get {
                return this.skin_titleField;
            }
            set {
                this.skin_titleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string skin_logo {
            get {
                return this.skin_logoField;
            }
            set {
                this.skin_logoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string skin_header_colour {
            get {
                return this.skin_header_colourField;
            }
            set {
                this.skin_header_colourField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string skin_header_text {
            get {
                return this.skin_header_textField;
            }
            set {
                this.skin_header_textField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string skin_tabs_colour {
            get {
                return this.skin_tabs_colourField;
            }
            set {
                this.skin_tabs_colourField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string skin_tabs_text {
            get {
                return this.skin_tabs_textField;
            }
            set {
                this.skin_tabs_textField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string date_modified {
            get {
                return this.date_modifiedField;
            }
            set {
                this.date_modifiedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string mails_limit {
            get {
                return this.mails_limitField;
            }
            set {
                this.mails_limitField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string today_mails {
            get {
                return this.today_mailsField;
            }
            set {
                this.today_mailsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string max_today_mails {
            get {
                return this.max_today_mailsField;
            }
            set {
                this.max_today_mailsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string is_group {
            get {
                return this.is_groupField;
            }
            set {
                this.is_groupField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string is_privileged {
            get {
                return this.is_privilegedField;
            }
            set {
                this.is_privilegedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string sends_used {
            get {
                return this.sends_usedField;
            }
            set {
                this.sends_usedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string sends_max {
            get {
                return this.sends_maxField;
            }
            set {
                this.sends_maxField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string sends_remaining {
            get {
                return this.sends_remainingField;
            }
            set {
                this.sends_remainingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string sends_used_percent {
            get {
                return this.sends_used_percentField;
            }
            set {
                this.sends_used_percentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string storage_used {
            get {
                return this.storage_usedField;
            }
            set {
                this.storage_usedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string storage_max {
            get {
                return this.storage_maxField;
            }
            set {
                this.storage_maxField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string storage_remaining {
            get {
                return this.storage_remainingField;
            }
            set {
                this.storage_remainingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string storage_used_percent {
            get {
                return this.storage_used_percentField;
            }
            set {
                this.storage_used_percentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string skin_stylesheet {
            get {
                return this.skin_stylesheetField;
            }
            set {
                this.skin_stylesheetField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string downloads_per_day {
            get {
                return this.downloads_per_dayField;
            }
            set {
                this.downloads_per_dayField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string days_left_to_close {
            get {
                return this.days_left_to_closeField;
            }
            set {
                this.days_left_to_closeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string hours_left_to_close {
            get {
                return this.hours_left_to_closeField;
            }
            set {
                this.hours_left_to_closeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string minutes_left_to_close {
            get {
                return this.minutes_left_to_closeField;
            }
            set {
                this.minutes_left_to_closeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string will_close_in {
            get {
                return this.will_close_inField;
            }
            set {
                this.will_close_inField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string card_holder_name {
            get {
                return this.card_holder_nameField;
            }
            set {
                this.card_holder_nameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string email_logo {
            get {
                return this.email_logoField;
            }
            set {
                this.email_logoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string remove_briritor_references {
            get {
                return this.remove_briritor_referencesField;
            }
            set {
                this.remove_briritor_referencesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string mails_per_day {
            get {
                return this.mails_per_dayField;
            }
            set {
                this.mails_per_dayField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string extra_sends_num {
            get {
                return this.extra_sends_numField;
            }
            set {
                this.extra_sends_numField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string extra_sends_expire_at {
            get {
                return this.extra_sends_expire_atField;
            }
            set {
                this.extra_sends_expire_atField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string is_business {
            get {
                return this.is_businessField;
            }
            set {
                this.is_businessField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string vat_number {
            get {
                return this.vat_numberField;
            }
            set {
                this.vat_numberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string send_invoices {
            get {
                return this.send_invoicesField;
            }
            set {
                this.send_invoicesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string delete_externals_after_days {
            get {
                return this.delete_externals_after_daysField;
            }
            set {
                this.delete_externals_after_daysField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string is_delete_externals_after_days {
            get {
                return this.is_delete_externals_after_daysField;
            }
            set {
                this.is_delete_externals_after_daysField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string current_promotion_id {
            get {
                return this.current_promotion_idField;
            }
            set {
                this.current_promotion_idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string deleted {
            get {
                return this.deletedField;
            }
            set {
                this.deletedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string date_deactivated {
            get {
                return this.date_deactivatedField;
            }
            set {
                this.date_deactivatedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string date_cc_expires {
            get {
                return this.date_cc_expiresField;
            }
            set {
                this.date_cc_expiresField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string next_requested_at {
            get {
                return this.next_requested_atField;
            }
            set {
                this.next_requested_atField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string next_cancel_requested_at {
            get {
                return this.next_cancel_requested_atField;
            }
            set {
                this.next_cancel_requested_atField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string cost_plan_by_yearly_billing {
            get {
                return this.cost_plan_by_yearly_billingField;
            }
            set {
                this.cost_plan_by_yearly_billingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string payment_type {
            get {
                return this.payment_typeField;
            }
            set {
                this.payment_typeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string download_footer_message {
            get {
                return this.download_footer_messageField;
            }
            set {
                this.download_footer_messageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool use_for_development {
            get {
                return this.use_for_developmentField;
            }
            set {
                this.use_for_developmentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string date_last_login {
            get {
                return this.date_last_loginField;
            }
            set {
                this.date_last_loginField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string promotion_id {
            get {
                return this.promotion_idField;
            }
            set {
                this.promotion_idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string is_download_limitable {
            get {
                return this.is_download_limitableField;
            }
            set {
                this.is_download_limitableField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string phone {
            get {
                return this.phoneField;
            }
            set {
                this.phoneField = value;
            }
        }
    }
}

#pragma warning restore 1591
