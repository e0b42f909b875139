namespace SmartLocalization { }
