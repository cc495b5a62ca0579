<?xml version="1.0" encoding="utf-8"?>
<!-- Calibration certificate (txml) to the rows CreateExcel reads: one "Results" row per measuring point. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:template match="/certificate">
    <rows>
      <header Worksheet="Results" A="Document" B="Customer" C="Serial No" D="Point" E="Nominal" F="Reading" />
      <xsl:for-each select="point">
        <row Worksheet="Results" A="{../@id}" B="{../customer/@name}" C="{../device/@serialNo}"
             D="{@number}" E="{@nominal}" F="{@reading}" />
      </xsl:for-each>
    </rows>
  </xsl:template>
</xsl:stylesheet>
